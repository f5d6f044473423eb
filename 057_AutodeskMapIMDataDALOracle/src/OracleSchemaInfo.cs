using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Oracle.Schema;
using Autodesk.Map.IM.Data.DAL.Oracle.Structure;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Delegates;

using JetBrains.Annotations;

using OracleConnectionIdentifier = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
    /// <summary>
    /// Reads and caches the schema metadata of an Oracle database and it's underlying users.
    /// </summary>
    /// <remarks>
    /// The most important thing to know about this class is that it is accessed concurrently without any internal
    /// synchronization. Thus, it has to guarantee that all state changes are valid and hence atomically ones.
    /// The general design is to ensure that changes are produced using local variables only and then stored in
    /// member variables using a dedicated change operation. Since these operations usually correspond to single
    /// processor operations no volatile or explicit memory barriers are necessary ( on x86 and x64, the ARM memory
    /// model is more relaxed of course ).
    /// </remarks>
    public class OracleSchemaInfo : ISchemaInfo
    {
        /// <summary>
        /// A bit set of the object kinds that have been bulk read completely. Bits are only ever
        /// added, never cleared.
        /// </summary>
        [Flags]
        private enum ReadObjects
        {
            UserTables = 0x1,
            Views      = 0x2,
            Synonyms   = 0x4,
            Sequences  = 0x8
        }

        /// <summary>
        /// Template to read user tables from database. Only regular tables owned by the current user are requested.
        /// The template has to be completed by specifying additional conditions as needed.
        /// </summary>
        private const string selectTablesTemplate =
            "SELECT USER, table_name, temporary FROM user_tables WHERE NOT secondary = 'Y' " +
            "AND table_name not like 'MDRT%'{0}";

        /// <summary>
        /// Gets all views which are owned by the current schema.
        /// </summary>
        private const string selectViews = "SELECT USER, view_name, text FROM user_views";

        /// <summary>
        /// Gets the direct table and view targets of all views owned by the current schema.
        /// </summary>
        private const string selectAllViewTargetNames =
            "SELECT d.name, d.referenced_owner, d.referenced_name " +
            "FROM user_dependencies d " +
            "WHERE " +
            "d.name IN (select view_name from user_views) AND " +
            "NOT (d.referenced_owner = 'PUBLIC' AND d.referenced_name = 'DUAL') AND " +
            "(" +
            "d.referenced_type IN ('TABLE', 'VIEW') OR " +
            "(" +
            "d.referenced_type = 'SYNONYM' AND " +
            "EXISTS (SELECT 1 FROM all_synonyms s INNER JOIN all_objects o ON (s.table_owner = o.owner AND s.table_name = o.object_name) " +
            "WHERE d.referenced_owner = s.owner AND d.referenced_name = s.synonym_name AND o.object_type IN ('TABLE', 'VIEW'))" +
            ")" +
            ")";

        /// <summary>
        /// Selects synonyms and their targets from database.
        /// </summary>
        private const string selectSynonymsTables =
            "SELECT USER, s.synonym_name, s.table_owner, s.table_name, a.object_type " +
            "FROM user_synonyms s INNER JOIN all_objects a ON s.table_owner = a.owner AND s.table_name = a.object_name " +
            "WHERE " +
            "a.object_type IN ('TABLE', 'VIEW', 'SYNONYM') AND " +
            "a.object_name = s.table_name AND " +
            "NOT (a.object_type = 'TABLE' and a.object_name like 'MDRT%')";

        /// <summary>
        /// Template to read user attributes (meta data) from database. Only regular tables owned by the current user
        /// are requested. The template has to be completed by specifying additional conditions as needed.
        /// </summary>
        private const string selectUserAttributesTemplate =
            "SELECT column_name, nullable, data_type_owner, data_type, char_length, data_precision, data_scale, " +
            "data_length, data_default, table_name " +
            "FROM user_tab_columns " +
            "WHERE (1=1){0} " +
            "ORDER BY table_name, column_id";

        /// <summary>
        /// Template to read user constraints (meta data) from database. Only primary and unique keys and only
        /// constraints that belong to tables owned by the current user are requested. The template has to be
        /// completed by specifying additional conditions as needed.
        /// </summary>
        private const string selectUserConstraintsTemplate =
            "SELECT table_name, constraint_name, constraint_type, column_name " +
            "FROM user_constraints INNER JOIN user_cons_columns USING (owner, table_name, constraint_name) " +
            "WHERE constraint_type IN ('P', 'U'){0} " +
            "ORDER BY table_name, constraint_name, position";

        /// <summary>
        /// Template to read user spatial meta data from database. Only spatial meta data of tables owned by the
        /// current user are requested. The template has to be completed by specifying additional conditions as needed.
        /// </summary>
        private const string selectUserSpatialMetadataTemplate =
            "SELECT table_name, column_name, srid, diminfo " +
            "FROM user_sdo_geom_metadata{0}";

        /// <summary>
        /// Parameter to use with one of the following SQL queries.
        /// </summary>
        private const string tableNameParameter = "name";

        /// <summary>
        /// Selects an own table by its name.
        /// </summary>
        private const string selectTable =
            "SELECT USER, table_name, temporary FROM user_tables WHERE upper(table_name) = upper(:name) AND NOT secondary = 'Y'";

        /// <summary>
        /// Selects an own synonym by its name.
        /// </summary>
        private const string selectSynonymTable =
            "SELECT USER, synonym_name, table_owner, table_name, a.object_type " +
            "FROM user_synonyms s INNER JOIN all_objects a ON s.table_owner = a.owner AND s.table_name = a.object_name " +
            "WHERE " +
            "upper(synonym_name) = upper(:name) AND " +
            "a.object_type IN ('TABLE', 'VIEW', 'SYNONYM') AND " +
            "a.object_name = s.table_name AND " +
            "NOT (a.object_type = 'TABLE' and a.object_name like 'MDRT%')";

        /// <summary>
        /// Selects an own view by its name.
        /// </summary>
        private const string selectView = "SELECT USER, view_name, text FROM user_views WHERE upper(view_name) = upper(:name)";

        /// <summary>
        /// Selects the current schema name.
        /// </summary>
        private const string selectSchemaName = "select USER from dual";

        /// <summary>
        /// Gets all sequences which are owned by the current schema.
        /// </summary>
        private const string selectSequences = "SELECT USER, sequence_name FROM user_sequences WHERE UPPER(sequence_name) not like 'MDRS%'";

        /// <summary>
        /// Selects synonyms and their target sequences from database.
        /// </summary>
        private const string selectSynonymSequences =
            "SELECT USER, synonym_name, table_owner, table_name " +
            "FROM user_synonyms s " +
            "WHERE " +
            "EXISTS (SELECT 1 FROM all_sequences a WHERE a.sequence_owner = s.table_owner AND a.sequence_name = s.table_name AND UPPER(a.sequence_name) not like 'MDRS%')";

        /// <summary>
        /// Parameter to use with one of the following SQL queries.
        /// </summary>
        private const string sequenceNameParameter = "name";

        /// <summary>
        /// Selects an own sequence by its name.
        /// </summary>
        private const string selectSequence = "SELECT USER, sequence_name FROM user_sequences WHERE upper(sequence_name) = upper(:name)";

        /// <summary>
        /// Selects a synonym and its target sequence by the synonym name.
        /// </summary>
        private const string selectSynonymSequence =
            "SELECT USER, synonym_name, table_owner, table_name " +
            "FROM user_synonyms s " +
            "WHERE " +
            "upper(synonym_name) = upper(:name) AND " +
            "EXISTS (SELECT 1 FROM all_sequences a WHERE a.sequence_owner = s.table_owner AND a.sequence_name = s.table_name)";

        /// <summary>
        /// Gathers statistics for the whole schema with cascade, so indexes are included. It then
        /// gathers statistics for TB_JOB_VERSION again, with estimate_percent left null.
        /// </summary>
        private const string analyzeSchema =
            "begin dbms_stats.gather_schema_stats(:name, cascade=>TRUE); dbms_stats.gather_table_stats(:name, 'TB_JOB_VERSION', estimate_percent=>null); end;";

        /// <summary>
        /// Parameter to use with one of the following SQL queries.
        /// </summary>
        private const string schemaNameParameter = "name";

        /// <summary>
        /// The connection to the database.
        /// </summary>
        private readonly Connection connection;

        /// <summary>
        /// Cache of all known regular tables, synonyms to tables, views, and synonyms to views.
        /// </summary>
        /// <remarks>
        /// The existence of an instance of OracleTable within this container does not automatically imply that it
        /// actually described an existing object.
        /// </remarks>
        private AVLTree<string, OracleTable> tables;

        /// <summary>
        /// Cache of all known sequences and synonyms to sequences.
        /// </summary>
        /// <remarks>
        /// The existence of an instance of OracleSequence within this container does not automatically imply that it
        /// actually described an existing object.
        /// </remarks>
        private AVLTree<string, OracleSequence> sequences;

        /// <summary>
        /// Statistics about reading tables from the database.
        /// Note that we cannot store an OracleSchemaInfo instance in OracleDatabaseInfo because schema info are
        /// really supposed to be on a per schema level.
        /// </summary>
        private ReadObjects readObjects;

        /// <summary>
        /// The name of the schema owning the objects accessible by this instance.
        /// </summary>
        private string schemaName;

        /// <summary>
        /// Cached server time stamps.
        /// </summary>
        private WeakReferenceHashMap<string, OracleServerTimeStamp> cachedTimeStamps;

        /// <summary>
        /// Holds view name and -targets.
        /// </summary>
        private MultiHashMap<string, KeyValuePair<string, string>, List<KeyValuePair<string, string>>> allViewTargetNames;

        /// <summary>
        /// Store not yet resolved targets of synonyms.
        /// </summary>
        private class SynonymNeedsTarget
        {
            /// <summary>
            /// A synonym whose target could not be resolved while its result set was still open.
            /// The owner, name and object type are taken from the synonym's row.
            /// </summary>
            internal readonly OracleTable Table;
            internal readonly string Owner;
            internal readonly string Name;
            internal readonly string ObjectType;

            internal SynonymNeedsTarget(OracleTable table, string owner, string name, string objectType)
            {
                this.Table = table;
                this.Owner = owner;
                this.Name = name;
                this.ObjectType = objectType;
            }
        }

        /// <summary>
        /// Initializes a new instance of the OracleSchemaInfo class.
        /// </summary>
        /// <param name="connection">The database connection for which to get schema information.</param>
        public OracleSchemaInfo(Connection connection)
        {
            if (connection == null)
            {
                // All database work goes through this connection, so it is required from the
                // start.
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Gets the name of the schema owning the objects accessible by this instance.
        /// </summary>
        public string SchemaName
        {
            get
            {
                // Concurrent first calls may each run the query. Both store the same value, so the
                // race is harmless.
                if (this.schemaName == null)
                {
                    using (Command command = new Command(selectSchemaName, this.connection))
                    {
                        // The schema name is fetched once and then reused. Bulk reads may also set
                        // it earlier from their USER column.
                        this.schemaName = command.ExecuteScalar().ToString();
                    }
                }

                return this.schemaName;
            }
        }

        /// <summary>
        /// Gets all regular tables and all views from the current schema and the schemas owned by all the other users
        /// granting access to their regular tables and views as well as synonyms targeting these.
        /// </summary>
        /// <returns>The list of all tables of the database.</returns>
        public IEnumerable<OracleTable> GetAllTables()
        {
            // All three of tables, views and synonyms must have been bulk read before the cache
            // can be enumerated as complete. Otherwise only the missing kinds are read.
            if ((this.readObjects & (ReadObjects.UserTables | ReadObjects.Views | ReadObjects.Synonyms)) !=
                (ReadObjects.UserTables | ReadObjects.Views | ReadObjects.Synonyms))
            {
                this.ReadUnreadTables();
            }

            // The values are copied into a list before yielding. Because this is an iterator, the
            // caller's loop may trigger more reads that modify the tree during enumeration.
            List<OracleTable> values = new List<OracleTable>(this.tables.Values);
            foreach (OracleTable table in values)
            {
                // Null placeholders stand for names known not to exist, and virtual tables are not
                // schema objects, so both are skipped.
                if (table != null && !table.IsVirtual)
                {
                    yield return table;
                }
            }
        }

        /// <summary>
        /// Gets all views from the current schema and the schemas owned by all the other users granting access to
        /// their views as well as synonyms targeting these.
        /// </summary>
        /// <returns>The list of all views of the database.</returns>
        public IEnumerable<OracleTable> GetAllViews()
        {
            // Views need both the view and the synonym reads, because synonyms can target views
            // and are stored in the same cache.
            if ((this.readObjects & ReadObjects.Views) != ReadObjects.Views)
            {
                this.ReadUserViews();
            }

            if ((this.readObjects & ReadObjects.Synonyms) != ReadObjects.Synonyms)
            {
                this.ReadUserSynonymTables();
            }

            // This is a snapshot for the same reason as in GetAllTables: the consumer may modify
            // the cache while the iterator is suspended.
            List<OracleTable> values = new List<OracleTable>(this.tables.Values);
            foreach (OracleTable view in values)
            {
                if (view != null && !view.IsVirtual && view.IsView)
                {
                    yield return view;
                }
            }
        }

        /// <summary>
        /// Gets the table with the specified name, whether it is a regular table, a view, or only a synonym to either.
        /// Synonyms to owners other than the one of the current schema will also be found.
        /// </summary>
        /// <param name="name">The name of the table, regular table view, or synonym to get.</param>
        /// <returns>The requested object.</returns>
        /// <exception cref="TableNotFoundException">No such table/view/synonym exist.</exception>
        [DelegationMethod]
        public OracleTable GetTable(string name)
        {
            OracleTable table;
            if (!this.TryGetTable(name, out table))
            {
                // A missing object and a virtual table both end here as "not found".
                throw new TableNotFoundException(name, this.connection);
            }

            return table;
        }

        /// <summary>
        /// Tries to return the table with the specified name, whether it is a regular table, a view, or only a
        /// synonym to either. Synonyms to owners other than the one of the current schema will also be found.
        /// </summary>
        /// <param name="name">The name of the table, regular table view, or synonym to get.</param>
        /// <param name="table">
        /// When this method returns <code>true</code>, contains the requested table.
        /// </param>
        /// <returns><code>true</code> if such an object exists; <code>false</code> otherwise.</returns>
        public bool TryGetTable(string name, out OracleTable table)
        {
            if ((this.readObjects & (ReadObjects.UserTables | ReadObjects.Views | ReadObjects.Synonyms)) ==
                (ReadObjects.UserTables | ReadObjects.Views | ReadObjects.Synonyms))
            {
                // Once tables, views and synonyms have all been bulk read, a cache miss is final.
                // No query is made, because every existing object is already indexed.
                if (!this.tables.TryGetValue(name, out table))
                {
                    return false;
                }
            }
            else
            {
                // The cache is only partially filled at this point. A miss, or a cache that was
                // never created, triggers a single-object query whose result, even null, is stored
                // under the requested name.
                if (this.tables == null || !this.tables.TryGetValue(name, out table))
                {
                    // A bulk reading of all objects hasn't been done yet and this particular object isn't indexed yet.
                    table = this.ReadTable(name);
                }
            }

            // Consider virtual tables unknown tables
            if (table == null)
            {
                return false;
            }

            if (table.IsVirtual)
            {
                // A virtual entry is overwritten with null so that later lookups of this name hit
                // the cache and report "not found" without touching the database again.
                this.tables[name] = null;
                table = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Trys to find a table with the specified name within the database available in any way.
        /// This will not cache anything and only uses SQL queries to detect it.
        /// This method is useful to check for temporary tables that are
        /// not visible to the cache ( because the schema cannot be read in the current execution context )
        /// but nevertheless accessible.
        /// </summary>
        /// <param name="tableName">The table to search for.</param>
        /// <returns>Whether the name can be used for a new table: true when no table or view of that name can be selected from.</returns>
        public bool TableNameIsValidOnDb(string tableName)
        {
            // Try to select from the table - if it throws a specific exception the table is directly known.
            try
            {
                this.TrySelectFromTable(tableName);
            }
            catch (TableViewNotExistsException)
            {
                return true;
            }
            catch (StoredProcedureOrViewHasErrorsException)
            {
                return true;
            }
            catch (InvalidTableNameException)
            {
            }
            catch (ItemNotAllowedHereException)
            {
            }

            return false;
        }

        /// <summary>
        /// Creates a virtual table for the specified data reader.
        /// </summary>
        /// <param name="reader">The open result set of a query.</param>
        /// <returns>
        /// A valid table instance. But the table itself may be skewed ( currently no validity
        /// checks are performed ) and the schema cache will not recognize it.
        /// </returns>
        [DelegationMethod]
        public OracleTable CreateVirtualTableFor(DataReader reader)
        {
            // The table is built from the reader's columns and is never added to the cache.
            // Lookups by name will not find it.
            return new OracleTable(this.connection, this.SchemaName, reader);
        }

        /// <summary>
        /// Creates a new attribute with specified values.
        /// </summary>
        /// <param name="name">Attribute name.</param>
        /// <param name="nullable">Whether or not the attribute will be nullable.</param>
        /// <param name="dataType">Attribute data type.</param>
        /// <param name="precision">
        /// The number of total digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="scale">
        /// The number of significants digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="size">The size of the character field, if appropriate for the data type.</param>
        /// <param name="defaultValue">The default value, if any.</param>
        /// <returns>The newly created attribute. It's not in any table yet.</returns>
        [DelegationMethod]
        public OracleAttribute CreateAttribute(
            string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, object defaultValue)
        {
            return new OracleAttribute(
                name, nullable, dataType, precision, scale, size, this.GetDefaultAttributeLengthUnit(), defaultValue);
        }

        /// <summary>
        /// Creates a new attribute with specified values.
        /// </summary>
        /// <param name="name">Attribute name.</param>
        /// <param name="nullable">Whether or not the attribute will be nullable.</param>
        /// <param name="dataType">Attribute data type.</param>
        /// <param name="precision">
        /// The number of total digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="scale">
        /// The number of significants digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="size">The size of the character field, if appropriate for the data type.</param>
        /// <param name="defaultExpression">The default value as a database specific expression.</param>
        /// <returns>The newly created attribute. It's not in any table yet.</returns>
        [DelegationMethod]
        public OracleAttribute CreateAttributeDatabaseDependent(
            string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, string defaultExpression)
        {
            return new OracleAttribute(
                name, nullable, dataType, precision, scale, size, this.GetDefaultAttributeLengthUnit(),
                defaultExpression);
        }

        /// <summary>
        /// Creates a new table with the given name and attributes.
        /// </summary>
        /// <param name="name">The name of the table to create.</param>
        /// <param name="attributes">The list of attributes specifying the table's structure.</param>
        /// <param name="primaryKeyName">The optional name of the primary key constraint or <code>null</code>.</param>
        /// <param name="primaryKeyAttributes">
        /// The attributes constituting the primary key. If there is no primary key, this should be
        /// <code>null</code> or empty.
        /// </param>
        /// <param name="uniqueConstraints">
        /// An enumeration of unique key constraints, each being a pair of the possibly null name
        /// of the constraint and a list of attributes.
        /// </param>
        /// <returns>The new table as instance of <code>OracleTable<code> class.</returns>
        [DelegationMethod]
        public OracleTable CreateTable(
            string name, IList<IAttribute> attributes, string primaryKeyName,
            ICollection<IAttribute> primaryKeyAttributes, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return this.CreateTable(name, attributes, primaryKeyName, primaryKeyAttributes, uniqueConstraints, false);
        }

        /// <summary>
        /// Creates a new temporary table with the given name and attributes.
        /// </summary>
        /// <param name="name">The name of the table to create.</param>
        /// <param name="attributes">The list of attributes specifying the table's structure.</param>
        /// <param name="primaryKeyName">The optional name of the primary key constraint or <code>null</code>.</param>
        /// <param name="primaryKeyAttributes">
        /// The attributes constituting the primary key. If there is no primary key, this should be
        /// <code>null</code> or empty.
        /// </param>
        /// <param name="uniqueConstraints">
        /// An enumeration of unique key constraints, each being a pair of the possibly null name
        /// of the constraint and a list of attributes.
        /// </param>
        /// <returns>The new table as instance of <code>OracleTable<code> class.</returns>
        [DelegationMethod]
        public OracleTable CreateTemporaryTable(
            string name, IList<IAttribute> attributes, string primaryKeyName,
            ICollection<IAttribute> primaryKeyAttributes, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return this.CreateTable(name, attributes, primaryKeyName, primaryKeyAttributes, uniqueConstraints, true);
        }

        /// <summary>
        /// Creates a new view with the specified name using the specified constraints over a list of specific
        /// attributes.
        /// </summary>
        /// <param name="name">The name of the view to create.</param>
        /// <param name="attributes">The attributes belonging to the specific tables.</param>
        /// <param name="constraintAttributes">
        /// The pairs of attributes indicating a constraint on attribute basis. The first has to be
        /// the left side and the second has to be the right side.
        /// </param>
        /// <param name="replace">Whether or not to replace an existing view with the same name.</param>
        /// <returns>The new table as instance of <code>OracleTable<code> class.</returns>
        [NotNull]
        public OracleTable CreateView(
            [NotNull] string name, [NotNull] IList<IAttribute> attributes,
            [NotNull] ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes, bool replace)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (constraintAttributes == null)
            {
                throw new ArgumentNullException("constraintAttributes");
            }

            // Gather the tables.
            Autodesk.Map.IM.Collections.Generic.HashSet<ITable> tables = new Autodesk.Map.IM.Collections.Generic.HashSet<ITable>();
            // Builds "SELECT a_tbl.x, ... FROM a a_tbl, ... WHERE a_tbl.x = b_tbl.y AND ...".
            // Every table gets the alias "<name>_tbl", and columns are qualified through that
            // alias.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            foreach (IAttribute attr in attributes)
            {
                // The set removes duplicates, so a table that supplies several columns or
                // constraint sides appears only once in the FROM list.
                tables.Put(attr.Table);
                sb.Append(attr.Table.Name);
                sb.Append("_tbl"); // to prevent colliding with key words
                sb.Append(".");
                sb.Append(attr.Name);
                sb.Append(", ");
            }

            // Removes the trailing ", ". At least one attribute is required, because otherwise the
            // removal would cut into the "SELECT " keyword.
            sb.Remove(sb.Length - 2, 2);

            // Attach tables used for constraints.
            sb.Append(" FROM ");
            foreach (KeyValuePair<IAttribute, IAttribute> at in constraintAttributes)
            {
                tables.Put(at.Key.Table);
                tables.Put(at.Value.Table);
            }

            // Tables appear in the order the set enumerates them. Their order in FROM does not
            // change the rows of the resulting view.
            foreach (ITable table in tables)
            {
                sb.Append(table.Name);
                sb.Append(" ");
                sb.Append(table.Name);
                sb.Append("_tbl");
                sb.Append(", ");
            }

            sb.Remove(sb.Length - 2, 2);

            // Attach constraints.
            if (constraintAttributes.Count > 0)
            {
                sb.Append(" WHERE ");
            }

            foreach (KeyValuePair<IAttribute, IAttribute> at in constraintAttributes)
            {
                sb.Append(at.Key.Table.Name);
                sb.Append("_tbl");
                sb.Append(".");
                sb.Append(at.Key.Name);
                sb.Append(" = ");
                sb.Append(at.Value.Table.Name);
                sb.Append("_tbl");
                sb.Append(".");
                sb.Append(at.Value.Name);
                sb.Append(" AND ");
            }

            // Removes the trailing " AND " after the last condition.
            if (constraintAttributes.Count > 0)
            {
                sb.Remove(sb.Length - 5, 5);
            }

            return this.CreateView(name, sb.ToString(), replace);
        }

        /// <summary>
        /// Creates a new view with the specified name using the specified constraints over a list of specific
        /// attributes.
        /// </summary>
        /// <param name="name">The name of the view to create.</param>
        /// <param name="viewDefinition">Spatial filter used to create the view</param>
        /// <param name="replace">Whether or not to replace an existing view with the same name.</param>
        /// <returns>The new table as instance of <code>OracleTable<code> class.</returns>
        [NotNull]
        public OracleTable CreateView([NotNull] string name, [NotNull] string viewDefinition, bool replace)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(viewDefinition))
            {
                throw new ArgumentNullException("viewDefinition");
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE ");

            // With OR REPLACE, an existing view of the same name is redefined instead of causing a
            // database error.
            if (replace)
            {
                sb.Append("OR REPLACE ");
            }

            sb.Append("VIEW ");
            sb.Append(name);
            sb.Append(" AS ");
            sb.Append(viewDefinition);
            
            using (Command command = this.connection.CreateCommand())
            {
                command.CommandText = sb.ToString();
                // The whitespace in the generated text is normalized before it is sent to the
                // server.
                command.FixWhiteSpaceInCommandText();
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception.DbException.DatabaseException e)
                {
                    throw new InvalidViewDefinitionException(e);
                }
            }

            // The view is read back and cached under its name. A replaced view gets a fresh
            // instance here.
            return this.ReadTable(name);
        }

        /// <summary>
        /// Gets the server side time stamp of the requested type.
        /// </summary>
        /// <remarks>
        /// Some kind of servertimestamps return a time stamp different from the once reported by the server itself.
        /// In particular session time zone settings are ignored. Here are some examples:
        /// Session time zone +08:00:
        ///   - CURRENT_DATE maps to SYSDATE
        ///   - CURRENT_TIMESTAMP maps to SYSTIMESTAMP
        ///   - LOCALTIMESTAMP is unsupported for this return the value for the other requested types.
        /// Session time zone -08:00:
        ///   - CURRENT_DATE maps to SYSDATE
        ///   - CURRENT_TIMESTAMP maps to SYSTIMESTAMP
        ///   - LOCALTIMESTAMP is unsupported for this return the value for the other requested types.
        /// Session time zone UTC( +00:00 )
        ///   - The functions ( CURRENT_TIMESTAMP, LOCALTIMESTAMP ) return the UTC time.
        ///   - The functions ( SYSDATE, SYSTIMESTAMP ) continues to return times with their timezone set to the
        ///     value returned by DBTIMEZONE.
        /// </remarks>
        /// <param name="type">The type of time stamp to return.</param>
        /// <returns>The requested time stamp or DBNull.Value in case of failure.</returns>
        public OracleServerTimeStamp GetServerTimeStamp(TimeStampType type)
        {
            switch (type)
            {
                // The session-based functions answer for Current and UTC, and the server-based
                // ones for Timestamp and TimestampUTC. The UTC types use the same function as
                // their non-UTC counterparts.
                case TimeStampType.ClientDateTime:
                case TimeStampType.ClientTime:
                    return this.GetServerTimeStamp("current_timestamp");
                case TimeStampType.ServerDateTime:
                case TimeStampType.ServerTime:
                    return this.GetServerTimeStamp("systimestamp");
                case TimeStampType.ClientDate:
                    return this.GetServerTimeStamp("current_date");
                case TimeStampType.ServerDate:
                    return this.GetServerTimeStamp("sysdate");
                default:
                    // Unknown types fall back to current_timestamp instead of throwing.
                    return this.GetServerTimeStamp("current_timestamp");
            }
        }

        /// <summary>
        /// Analyzes the database schema of the active database in order to optimize all queries.
        /// </summary>
        public void Analyze()
        {
            using (Command command = new Command(analyzeSchema, this.connection))
            {
                // The single parameter "name" is bound once, and both procedure calls in the block
                // refer to it by name.
                command.Parameters.Add(new DataParameter("name", DbDataType.String, this.SchemaName, System.Data.ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets database version.
        /// </summary>
        /// <returns>The version of the backend database as DatabaseVersion class.</returns>
        [Obsolete("Moved to OracleDatabaseInfo.", true)]
        public IDatabaseVersion GetDatabaseVersion()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the default attribute length unit.
        /// </summary>
        /// <returns>The default length unit of the backend database.</returns>
        public AttributeLengthUnit GetDefaultAttributeLengthUnit()
        {
            // Attribute lengths default to characters, not bytes. Both CreateAttribute overloads
            // use this unit.
            return AttributeLengthUnit.Character;
        }

        /// <summary>
        /// Prefetches all specified tables including their foreign tables into this schema cache.
        /// </summary>
        /// <remarks>
        /// The schema cache will spend most of the time reading each table or view on the database. By using
        /// this method the cache knows most of the presence of already existing objects and thus doesn't have
        /// to query the database.
        /// </remarks>
        /// <param name="tableNames">A pre-filled list of tables which are required to be in this cache.</param>
        public void PreFetch([NotNull] ICollection<string> tableNames)
        {
            if (tableNames == null)
            {
                throw new ArgumentNullException("tableNames");
            }

            // Prefetching is skipped when the list is empty or once all user tables have been
            // read, because a bulk read already covers every name.
            if (tableNames.Count == 0 || (this.readObjects & ReadObjects.UserTables) != 0)
            {
                return;
            }

            this.ReadRegularUserTables(tableNames.ToList());
        }

        /// <summary>
        /// Enumerates all sequences.
        /// </summary>
        /// <returns>An enumeration over all sequences in this user.</returns>
        public IEnumerable<OracleSequence> GetAllSequences()
        {
            if ((this.readObjects & ReadObjects.Sequences) != ReadObjects.Sequences)
            {
                this.ReadAllSequences();
            }

            // The tree is enumerated directly. A null value is a cached "does not exist" marker
            // and is skipped.
            foreach (OracleSequence sequence in this.sequences.Values)
            {
                if (sequence != null)
                {
                    yield return sequence;
                }
            }
        }

        /// <summary>
        /// Tries to find the specified sequence and returns it, if it exists.
        /// </summary>
        /// <param name="name">The name of the sequence to search for.</param>
        /// <param name="sequence">The sequence if it was found.</param>
        /// <returns>Whether or not the sequence was found and returned by this invocation.</returns>
        public bool TryGetSequence(string name, out OracleSequence sequence)
        {
            if ((this.readObjects & ReadObjects.Sequences) == ReadObjects.Sequences)
            {
                if (!this.sequences.TryGetValue(name, out sequence))
                {
                    return false;
                }
            }
            else
            {
                // Before the bulk read, a cache miss triggers a single-sequence query, and that
                // query caches its result, null included.
                if (this.sequences == null || !this.sequences.TryGetValue(name, out sequence))
                {
                    // A bulk reading of all objects hasn't been done yet and this particular object isn't indexed yet.
                    sequence = this.ReadSequence(name);
                }
            }

            // Consider deleted sequences unknown sequences
            if (sequence == null)
            {
                return false;
            }

            // A deleted sequence is replaced by a null entry, so later lookups fail fast without
            // another query.
            if (sequence.IsDeleted)
            {
                this.sequences[name] = null;
                sequence = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a new sequence.
        /// </summary>
        /// <param name="name">The name of the sequence.</param>
        /// <param name="value">The value of the sequence.</param>
        /// <returns>The newly created sequence.</returns>
        public OracleSequence CreateSequence(string name, long value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name.Length == 0)
            {
                throw new ArgumentOutOfRangeException("name");
            }

            StringBuilder cmd = new StringBuilder();
            cmd.Append("create sequence ");
            cmd.Append(name);
            cmd.Append(" start with ");
            // Invariant culture formats the start value with plain ASCII digits and no group
            // separators. For example, 1000 becomes "1000", never "1.000".
            cmd.Append(value.ToString(CultureInfo.InvariantCulture));
            // nocache makes the server allocate each value separately instead of preallocating a
            // batch of values.
            cmd.Append(" nocache");

            using (Command command = new Command(cmd.ToString(), this.connection))
            {
                command.ExecuteNonQuery();
            }

            // Reading the sequence back caches it under the given name and returns the same
            // instance that later lookups will find.
            return this.ReadSequence(name);
        }

        /// <summary>
        /// Enumerates all tables.
        /// </summary>
        /// <returns>An enumeration over all tables in this user not including views.</returns>
        [DelegationMethod]
        IEnumerable<ITable> ISchemaInfo.GetAllTables()
        {
            foreach (OracleTable table in this.GetAllTables())
            {
                yield return table;
            }
        }

        /// <summary>
        /// Enumerates all views.
        /// </summary>
        /// <returns>An enumeration over all views in this user.</returns>
        [DelegationMethod]
        IEnumerable<ITable> ISchemaInfo.GetAllViews()
        {
            foreach (OracleTable view in this.GetAllViews())
            {
                yield return view;
            }
        }

        /// <summary>
        /// Gets the table identified by it's name provided it exists.
        /// </summary>
        /// <param name="name">The name of the table to search for.</param>
        /// <returns>A valid object representing a table within the cache and the database.</returns>
        /// <exception cref="TableNotFoundException">
        /// If the specified table does not exist within this database.
        /// </exception>
        [DelegationMethod]
        ITable ISchemaInfo.GetTable(string name)
        {
            return this.GetTable(name);
        }

        /// <summary>
        /// Tries to get the table with the specified name.
        /// </summary>
        /// <param name="name">The name of the table to search for.</param>
        /// <param name="table">The table once it was found.</param>
        /// <returns>Whether or not the table has been found.</returns>
        [DelegationMethod]
        bool ISchemaInfo.TryGetTable(string name, out ITable table)
        {
            OracleTable t;
            if (this.TryGetTable(name, out t))
            {
                table = t;
                return true;
            }

            table = null;
            return false;
        }

        /// <summary>
        /// Creates a virtual table for the specified data reader.
        /// </summary>
        /// <param name="reader">The open result set of a query.</param>
        /// <returns>
        /// A valid table instance. But the table itself may be skewed ( currently no validity
        /// checks are performed ) and the schema cache will not recognize it.
        /// </returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateVirtualTableFor(DataReader reader)
        {
            return this.CreateVirtualTableFor(reader);
        }

        /// <summary>
        /// Create a new attribute instance that matches the capabilities of the database they are used for.
        /// However, the created attribute instance is not part of any table.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="nullable">Whether or not the attribute is allowed to store NULL values.</param>
        /// <param name="dataType">The datatype of the attribute.</param>
        /// <param name="precision">
        /// The number of total digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="scale">
        /// The number of significants digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="size">The size of the character field, if appropriate for the data type.</param>
        /// <param name="defaultValue">A default value of the attribute applied when attribute was inserted
        /// without providing value for it.</param>
        /// <returns>The new, unbound attribute.</returns>
        [DelegationMethod]
        IAttribute ISchemaInfo.CreateAttribute(
            string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, object defaultValue)
        {
            return this.CreateAttribute(name, nullable, dataType, precision, scale, size, defaultValue);
        }

        /// <summary>
        /// Create a new attribute instance that matches the capabilities of the database they are used for.
        /// However, the created attribute instance is not part of any table.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="nullable">Whether or not the attribute is allowed to store NULL values.</param>
        /// <param name="dataType">The datatype of the attribute.</param>
        /// <param name="precision">
        /// The number of total digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="scale">
        /// The number of significants digits ( might be <code>null</code> depending on data type ).
        /// </param>
        /// <param name="size">The size of the character field, if appropriate for the data type.</param>
        /// <param name="defaultExpression">Database-dependent default value of the attribute applied when attribute was inserted
        /// without providing value for it.</param>
        /// <returns>The new, unbound attribute.</returns>
        [DelegationMethod]
        IAttribute ISchemaInfo.CreateAttributeDatabaseDependent(
            string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, string defaultExpression)
        {
            return this.CreateAttributeDatabaseDependent(name, nullable, dataType, precision, scale, size, defaultExpression);
        }

        /// <summary>
        /// Creates a new table with the given name and attributes.
        /// </summary>
        /// <param name="name">The name of the table to create.</param>
        /// <param name="attributes">The list of attributes specifying the table's structure.</param>
        /// <param name="primaryKeyName">The optional name of the primary key constraint or <code>null</code>.</param>
        /// <param name="primaryKey">
        /// The attributes constituting the primary key. If there is no primary key, this should be
        /// <code>null</code> or empty.
        /// </param>
        /// <param name="uniqueConstraints">
        /// An enumeration of unique key constraints, each being a pair of the possibly null name
        /// of the constraint and a list of attributes.
        /// </param>
        /// <returns>The new table as instance of <code>ITable<code> interface.</returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateTable(
            string name, IList<IAttribute> attributes, string primaryKeyName,
            ICollection<IAttribute> primaryKey, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return this.CreateTable(name, attributes, primaryKeyName, primaryKey, uniqueConstraints);
        }

        /// <summary>
        /// Create a new table with the given name and attributes.
        /// </summary>
        /// <param name="name">The name of the table to create.</param>
        /// <param name="attributes">The list of attributes specifying the table's structure.</param>
        /// <param name="primaryKeyName">The optional name of the primary key constraint or <code>null</code>.</param>
        /// <param name="primaryKey">
        /// The attributes constituting the primary key. If there is no primary key, this should be
        /// <code>null</code> or empty.
        /// </param>
        /// <param name="uniqueConstraints">
        /// An enumeration of unique key constraints, each being a pair of the possibly null name
        /// of the constraint and a list of attributes.
        /// </param>
        /// <returns>The new table as instance of <code>ITable<code> interface.</returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateTemporaryTable(
            string name, IList<IAttribute> attributes, string primaryKeyName,
            ICollection<IAttribute> primaryKey, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            return this.CreateTemporaryTable(name, attributes, primaryKeyName, primaryKey, uniqueConstraints);
        }

        /// <summary>
        /// Creates a new view with the specified name using the specified constraints over a list of specific
        /// attributes.
        /// </summary>
        /// <param name="name">The name of the view to create.</param>
        /// <param name="attributes">The attributes belonging to the specific tables.</param>
        /// <param name="constraintAttributes">
        /// The pairs of attributes indicating a constraint on attribute basis. The first has to be
        /// the left side and the second has to be the right side.
        /// </param>
        /// <returns>The new table as instance of <code>ITable<code> interface.</returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(
            string name, IList<IAttribute> attributes,
            ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes)
        {
            return this.CreateView(name, attributes, constraintAttributes, true);
        }

        /// <summary>
        /// Create a new view with the specified name using the specified constraints over a list of specific
        /// attributes.
        /// </summary>
        /// <param name="name">The name of the view to create.</param>
        /// <param name="attributes">The attributes belonging to the specific tables.</param>
        /// <param name="constraintAttributes">
        /// The pairs of attributes indicating a constraint on attribute basis. The first has to be
        /// the left side and the second has to be the right side.
        /// </param>
        /// <param name="replace">Whether or not to replace an existing view with the same name.</param>
        /// <returns>The new table as an instance of <code>ITable</code>interface.</returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(
            string name, IList<IAttribute> attributes,
            ICollection<KeyValuePair<IAttribute, IAttribute>> constraintAttributes, bool replace)
        {
            return this.CreateView(name, attributes, constraintAttributes, replace);
        }

        /// <summary>
        /// Creates a new view with the specified name and define it using a spatial filter.
        /// </summary>
        /// <param name="name">The name of the view to create.</param>
        /// <param name="viewDefinition">Spatial filter used to create the view</param>
        /// <remarks>The new table is replacing existing tables with the same name!</remarks>
        /// <returns>The new table as instance of <code>ITable<code> interface.</returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, string viewDefinition)
        {
            return this.CreateView(name, viewDefinition, true);
        }

        /// <summary>
        /// Create a new view with the specified name and define it using a spatial filter.
        /// </summary>
        /// <param name="name">The name of the view to create.</param>
        /// <param name="viewDefinition">Spatial filter used to create the view</param>
        /// <param name="replace">Whether or not to replace an existing view with the same name.</param>
        /// <returns>The new table as an instance of <code>ITable<code> interface.</returns>
        [DelegationMethod]
        ITable ISchemaInfo.CreateView(string name, string viewDefinition, bool replace)
        {
            return this.CreateView(name, viewDefinition, replace);
        }

        /// <summary>
        /// Gets the server side time stamp of the requested type.
        /// </summary>
        /// <remarks>
        /// Some kind of servertimestamps return a time stamp different from the once reported by the server itself.
        /// In particular session time zone settings are ignored. Here are some examples:
        /// Session time zone +08:00:
        ///   - CURRENT_DATE maps to SYSDATE
        ///   - CURRENT_TIMESTAMP maps to SYSTIMESTAMP
        ///   - LOCALTIMESTAMP is unsupported for this return the value for the other requested ypes.
        /// Session time zone -08:00:
        ///   - CURRENT_DATE maps to SYSDATE
        ///   - CURRENT_TIMESTAMP maps to SYSTIMESTAMP
        ///   - LOCALTIMESTAMP is unsupported for this return the value for the other requested ypes.
        /// Session time zone UTC( +00:00 )
        ///   - The functions ( CURRENT_TIMESTAMP, LOCALTIMESTAMP ) return the UTC time.
        ///   - The functions ( SYSDATE, SYSTIMESTAMP ) continues to return times with their timezone set to the
        ///     value returned by DBTIMEZONE.
        /// </remarks>
        /// <param name="type">The type of time stamp to return.</param>
        /// <returns>The requested time stamp or DBNull.Value in case of failure.</returns>
        [DelegationMethod]
        IServerTimeStamp ISchemaInfo.GetServerTimeStamp(TimeStampType type)
        {
            return this.GetServerTimeStamp(type);
        }

        /// <summary>
        /// Executes vacuum command.
        /// </summary>
        void ISchemaInfo.Vacuum()
        {
            // Do nothing.
        }

        /// <summary>
        /// Converts a list of attributes into a list of Oracle attributes.
        /// </summary>
        /// <param name="attributes">The attributes to convert; each has to be an Oracle attribute.</param>
        /// <returns>The converted list or <code>null</code> if <paramref name="attributes"/> is <code>null</code>.</returns>
        [BlameCallerForException(typeof(InvalidCastException))]
        internal static List<OracleAttribute> ConvertList(IList<IAttribute> attributes)
        {
            if (attributes == null)
            {
                return null;
            }

            // The list is presized to the input count. A null input returns null rather than an
            // empty list.
            List<OracleAttribute> result = new List<OracleAttribute>(attributes.Count);
            for (int i = 0; i < attributes.Count; i++)
            {
                // Every element must be an OracleAttribute, or the cast throws
                // InvalidCastException. The attribute on this method blames the caller for that
                // exception.
                result.Add((OracleAttribute)attributes[i]);
            }

            return result;
        }

        /// <summary>
        /// Gets the server side time stamp of the specified function.
        /// </summary>
        /// <remarks>
        /// Currently, time stamps are cached as long as there's an OracleSchemaInfo. This should be improved later.
        /// </remarks>
        /// <param name="functionName">The server side function to use.</param>
        /// <returns>The requested time stamp or DBNull.Value in case of failure.</returns>
        internal OracleServerTimeStamp GetServerTimeStamp(string functionName)
        {
            // Copies the field into a local so that this call locks, fills and unlocks one and the
            // same map, even if another thread replaces the field in the meantime. Every path
            // through the try block enters the monitor on that local before it can return, which
            // is why the finally block may exit it.
            var cachedTimeStampsReference = this.cachedTimeStamps;
            try
            {
                OracleServerTimeStamp result;
                if (cachedTimeStampsReference == null)
                {
                    // The first caller creates the map, locks it before publishing it through the
                    // field, and only then stores it. A second thread that reads the new field
                    // therefore blocks on the monitor until the first entry has been added.
                    cachedTimeStampsReference = new WeakReferenceHashMap<string, OracleServerTimeStamp>(StringComparer.Ordinal);
                    Monitor.Enter(cachedTimeStampsReference);
                    this.cachedTimeStamps = cachedTimeStampsReference;
                }
                else
                {
                    Monitor.Enter(cachedTimeStampsReference);
                    // Entries are held by weak reference. A time stamp that nobody references any
                    // more may have been collected, and then this lookup misses and a fresh
                    // instance is created below.
                    if (cachedTimeStampsReference.TryGetValue(functionName, out result))
                    {
                        return result;
                    }
                }

                // The key is the server function name, compared ordinally. For example,
                // "current_timestamp" and "CURRENT_TIMESTAMP" are two separate cache entries.
                result = new OracleServerTimeStamp(this.connection, functionName);
                cachedTimeStampsReference.Add(functionName, result);
                return result;
            }
            finally
            {
                // The local is assigned before any monitor is entered, so by the time this block
                // runs it is non-null. The check only guards against a map that was never created.
                if (cachedTimeStampsReference != null)
                {
                    Monitor.Exit(cachedTimeStampsReference);
                }
            }
        }

        /// <summary>
        /// Returns all direct view targets in a given database schema. This does not include
        /// indirect view targets, i.e. targets that are reached by following multiple view definitions.
        /// </summary>
        /// <returns>All direct view targets.</returns>
        internal MultiHashMap<string, KeyValuePair<string, string>, List<KeyValuePair<string, string>>> GetAllViewTargetNames()
        {
            // A double read is possible when two threads arrive here together. Each thread builds
            // its own complete map and the last store wins, so callers always get a fully filled
            // map.
            if (allViewTargetNames == null)
            {
                // View names are matched case-insensitively. One view maps to a list of (owner,
                // name) pairs, one pair per direct target row returned by the query.
                MultiHashMap<string, KeyValuePair<string, string>, List<KeyValuePair<string, string>>> result =
                    new MultiHashMap<string, KeyValuePair<string, string>, List<KeyValuePair<string, string>>>(
                        StringComparer.InvariantCultureIgnoreCase,
                        Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<KeyValuePair<string, string>>.Instance);
                using (Command cmd = new Command(selectAllViewTargetNames, connection))
                {
                    using (DataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string viewName = reader.GetString(0);
                            string referencedOwner = reader.GetString(1);
                            string referencedName = reader.GetString(2);

                            // A view that depends on several tables yields several rows, and each
                            // row appends one pair under the same view name.
                            result.PutValue(viewName, 
                                new KeyValuePair<string, string>(referencedOwner, referencedName));
                        }
                    }
                }

                // The barrier keeps the writes that fill the map from being reordered after the
                // publishing store. Without it, another thread could see a non-null field that
                // refers to a half-filled map.
                Thread.MemoryBarrier(); // prevent reordering before publishing the result
                allViewTargetNames = result;
            }

            return allViewTargetNames;
        }

        /// <summary>
        /// Trys to find a table with the specified name within the database available in any way.
        /// This will not cache anything and only uses SQL queries to detect it.
        /// This method is useful to check for temporary tables that are
        /// not visible to the cache ( because the schema cache be not able to read the schema
        /// in the current execution context ) but nevertheless accessible.
        /// </summary>
        /// <param name="tableName">The table to search for.</param>
        private void TrySelectFromTable(string tableName)
        {
            // The connection identifier must be the Oracle identifier type, or the cast throws
            // InvalidCastException. The table is qualified with the identifier's user name.
            OracleConnectionIdentifier connectionIdentifier = (OracleConnectionIdentifier) this.connection.Identifier;
            // ROWNUM = 1 limits the probe to one row, and the FIRST_ROWS hint asks for the
            // quickest first row. The table name is inserted into the statement as it is.
            string cmd = string.Format(CultureInfo.InvariantCulture, "select /*+ FIRST_ROWS */ 1 from {0}.{1} WHERE ROWNUM = 1", connectionIdentifier.UserName, tableName);

            using (Command command = new Command(cmd, this.connection))
            {
                // Do not care about invalid identifiers for example - the db will throw exceptions for these.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads all user tables, views and synonyms that are accessible
        /// for the context provided but not yet read.
        /// </summary>
        private void ReadUnreadTables()
        {
            if ((this.readObjects & ReadObjects.UserTables) == 0)
            {
                this.ReadRegularUserTables(null);
            }

            if ((this.readObjects & ReadObjects.Views) == 0)
            {
                this.ReadUserViews();
            }

            if ((this.readObjects & ReadObjects.Synonyms) == 0)
            {
                this.ReadUserSynonymTables();
            }
        }

        /// <summary>
        /// Trys to find the specified tables and creates these instances from the database server ( indirectly ).
        /// </summary>
        /// <param name="tableNames">The names of base tables which are required to be in this cache.</param>
        private void ReadRegularUserTables(List<string> tableNames)
        {
            List<string> needsFilling;
            List<string> readTableNames;
            IEnumerable<KeyValuePair<string, IList<DataParameter>>> queries;
            if (tableNames == null)
            {
                needsFilling   = null;
                readTableNames = null;
                // A single query with an empty condition means the template is completed by
                // string.Empty. For example, "...not like 'MDRT%'{0}" becomes the plain bulk
                // select of all user tables.
                queries        = new[] { new KeyValuePair<string, IList<DataParameter>>(string.Empty, null) };
                if (this.tables == null)
                {
                    this.tables = new AVLTree<string, OracleTable>(StringComparer.OrdinalIgnoreCase);
                }
            }
            else
            {
                readTableNames = new List<string>();
                if (this.tables == null)
                {
                    // When the cache did not exist yet, every requested name needs filling and the
                    // caller's list is used as it is, without copying.
                    needsFilling = tableNames;
                    this.tables  = new AVLTree<string, OracleTable>(StringComparer.OrdinalIgnoreCase);
                }
                else
                {
                    needsFilling = new List<string>();
                    foreach (string tableName in tableNames)
                    {
                        // Names already present in the cache, including null placeholders, are not
                        // queried again.
                        if (!this.tables.ContainsKey(tableName))
                        {
                            needsFilling.Add(tableName);
                        }
                    }
                }

                // Resolve the statement.
                OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(this.connection);
                // The helper may split the name list into several IN conditions, each with its own
                // parameters. Each one becomes a separate query. The " AND " prefix is needed
                // because the template already has a WHERE clause.
                queries =
                    sqlBuilder.BuildMultipleInConditionsEnumerable(
                        "table_name", DbDataType.String, needsFilling, tableNameParameter, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => null))
                        .Select(
                            pair => new KeyValuePair<string, IList<DataParameter>>(" AND " + pair.Key, pair.Value));
            }

            foreach (var query in queries)
            {
                using (Command command = new Command(string.Format(selectTablesTemplate, query.Key), this.connection))
                {
                    if (query.Value != null)
                    {
                        command.Parameters.AddRange(query.Value);
                    }

                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            string tableName = dataReader.GetString(1);

                            // Skip existing regular tables.
                            OracleTable table;
                            // An existing non-null instance is reused so that references already
                            // handed out stay valid. A null placeholder, such as one left by a
                            // failed single lookup, is replaced by a fresh instance.
                            if (!this.tables.TryGetValue(tableName, out table) || table == null)
                            {
                                // The schema name is taken from the USER column of the first row
                                // if it is not known yet. This saves a separate query to dual.
                                this.schemaName  = this.schemaName ?? dataReader.GetString(0);
                                table            = new OracleTable(this.connection, this.schemaName, tableName);
                                this.tables[tableName] = table;

                                // Only tables that were newly created here collect their attribute
                                // reads. Instances that already existed keep whatever attributes
                                // they had.
                                if (readTableNames != null)
                                {
                                    readTableNames.Add(table.Name);
                                }
                            }

                            // These rows come from user_tables, so the object is a regular table.
                            // Any synonym target or view definition left from earlier is cleared.
                            table.SynonymTarget = null;
                            table.SetViewDefinition(null);
                            // The temporary column holds "Y" for global temporary tables. Any
                            // other value, compared ordinally, counts as a permanent table.
                            table.SetIsTemporary(string.Equals("Y", dataReader.GetString(2), StringComparison.Ordinal));
                        }
                    }
                }
            }

            // In the bulk case readTableNames is null, so no attributes are read here. Attributes
            // of bulk-read tables are loaded elsewhere when needed.
            if (readTableNames != null)
            {
                this.ReadUserTableAttributes(readTableNames);
            }

            // The UserTables flag is set only after a full read. A prefetch of selected names
            // never marks the cache as complete, so later bulk lookups still run.
            if (tableNames == null)
            {
                this.readObjects |= ReadObjects.UserTables;
            }
        }

        /// <summary>
        /// Trys to find the specified views and creates these instances from the database server ( indirectly ).
        /// </summary>
        private void ReadUserViews()
        {
            if (this.tables == null)
            {
                this.tables = new AVLTree<string, OracleTable>(StringComparer.OrdinalIgnoreCase);
            }

            using (Command command = new Command(selectViews, this.connection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        string viewName = dataReader.GetString(1);

                        // Skip existing views.
                        OracleTable view;
                        if (!this.tables.TryGetValue(viewName, out view) || view == null)
                        {
                            this.schemaName  = this.schemaName ?? dataReader.GetString(0);

                            view = new OracleTable(this.connection, this.schemaName, viewName);
                            this.tables[viewName] = view;
                        }

                        view.SynonymTarget = null;
                        // A null text is stored as an empty string. This presumably marks the
                        // object as a view through its definition even when the text column is
                        // null.
                        view.SetViewDefinition(dataReader.GetString(2) ?? string.Empty);
                        view.SetIsTemporary(false);
                    }
                }
            }

            this.readObjects |= ReadObjects.Views;
        }

        /// <summary>
        /// Reads all synonyms pointing to a regular table. Since the synonym itself doesn't necessarily define
        /// a table type it may point to a different view or even a synonym. In that case the target is only
        /// remembered and has to be filled out later when the original target is finally evaluated.
        /// </summary>
        private void ReadUserSynonymTables()
        {
            if (this.tables == null)
            {
                this.tables = new AVLTree<string, OracleTable>(StringComparer.OrdinalIgnoreCase);
            }

            List<SynonymNeedsTarget> needTarget = new List<SynonymNeedsTarget>();

            using (Command command = new Command(selectSynonymsTables, this.connection))
            {
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string synonymName = reader.GetString(1);

                        /* Skip existing views ( because it's possible to have a view with a name identical to
                           that of an existing synonym ). Also, declare foreign targets as known. */
                        OracleTable synonym;
                        // A view and a synonym may share a name. In that case the existing view
                        // instance is reused, and this row only adds a synonym target.
                        if (!this.tables.TryGetValue(synonymName, out synonym) || synonym == null)
                        {
                            this.schemaName  = this.schemaName ?? reader.GetString(0);
                            synonym          = new OracleTable(this.connection, this.schemaName, synonymName);
                            this.tables[synonymName] = synonym;
                        }

                        // Synonyms whose target has already been set are not resolved again. Their
                        // target columns are not even read.
                        if (!synonym.SynonymTargetSet)
                        {
                            string targetOwner = reader.GetString(2);
                            string targetName = reader.GetString(3);
                            string objectType = reader.GetString(4);

                            needTarget.Add(new SynonymNeedsTarget(synonym, targetOwner, targetName, objectType));
                        }

                        synonym.SetViewDefinition(null);
                    }
                }
            }

            // Targets are resolved after the reader is closed. Resolving may create and cache new
            // instances, and that must not happen while the tree is being filled from the open
            // result.
            foreach (SynonymNeedsTarget entry in needTarget)
            {
                // Find this instance in our tables, if we already access this one.
                OracleTable target;
                // A target owned by another schema always gets a new, uncached instance. The cache
                // holds objects of the current schema only.
                if (!string.Equals(this.schemaName, entry.Owner) || !this.tables.TryGetValue(entry.Name, out target) || target == null)
                {
                    // Create a foreign dependency, either if it is from a different user or not yet read.
                    target = new OracleTable(this.connection, entry.Owner, entry.Name);

                    // An owner that equals the schema name means the target is a not-yet-read
                    // object of this schema. It is cached so that later reads reuse the same
                    // instance.
                    if (string.Equals(this.schemaName, entry.Owner, StringComparison.Ordinal))
                    {
                        // If it's not from a different schema it hasn't yet been read.
                        this.tables[target.Name] = target;
                    }
                }

                // For synonym targets of a known object type the kind of the target can be set directly.
                if ("TABLE".Equals(entry.ObjectType))
                {
                    target.SetViewDefinition(null);
                    target.SynonymTarget = null;
                }
                else if ("VIEW".Equals(entry.ObjectType))
                {
                    target.SynonymTarget = null;
                }
                else if ("SYNONYM".Equals(entry.ObjectType))
                {
                    target.SetViewDefinition(null);
                }

                // Finally, specify the target of the synonym.
                entry.Table.SynonymTarget = target;
            }

            // The flag is set even though targets in other schemas are not followed further. Those
            // targets are only created as instances here.
            this.readObjects |= ReadObjects.Synonyms;
        }

        /// <summary>
        /// Reads all user tables with their attributes. This method cares for creating any missing table instance as
        /// well as for defining the attributes of those that didn't have them.
        /// </summary>
        /// <param name="tableNames">
        /// Reads only the specified tables with their attributes or all regular, existing user tables, if <code>null
        /// </code>.
        /// </param>
        private void ReadUserTableAttributes(List<string> tableNames)
        {
            IEnumerable<KeyValuePair<string, IList<DataParameter>>> queries;
            AVLTree<string, OracleTable> needsFilling;
            if (tableNames == null)
            {
                queries    = new[] { new KeyValuePair<string, IList<DataParameter>>(string.Empty, null) };
                // The working set starts as a copy of the whole cache. Each table found in the
                // result is removed from it, so what remains afterwards are tables with no columns
                // in the result.
                needsFilling            = this.tables.Clone();
            }
            else
            {
                // Resolve the statement.
                OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(this.connection);
                queries =
                    sqlBuilder.BuildMultipleInConditionsEnumerable(
                        "table_name", DbDataType.String, tableNames, tableNameParameter, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => null))
                        .Select(
                            pair => new KeyValuePair<string, IList<DataParameter>>(" AND " + pair.Key, pair.Value));

                // Find all tables which need to be extended.
                needsFilling = new AVLTree<string, OracleTable>(this.tables.Comparer);
                foreach (string tableName in tableNames)
                {
                    OracleTable table;

                    // Requested names with no cache entry are skipped. Null placeholders do enter
                    // the working set, and the final loop ignores them.
                    if (this.tables.TryGetValue(tableName, out table))
                    {
                        needsFilling.Put(table.Name, table);
                    }
                }
            }

            foreach (var query in queries)
            {
                // Rows are ordered by table_name and then column_id. The loop below relies on this
                // ordering to finish one table before the next begins.
                using (Command command = new Command(string.Format(selectUserAttributesTemplate, query.Key), this.connection))
                {
                    if (query.Value != null)
                    {
                        command.Parameters.AddRange(query.Value);
                    }

                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        string currentTableName = null;
                        List<OracleAttribute> currentTableAttributes = null;
                        OracleTable currentTable = null;

                        while (dataReader.Read())
                        {
                            // Column 9 is table_name, the last column of the select list. The
                            // earlier columns are read by BuildOracleAttribute.
                            string tableName = dataReader.GetString(9);

                            // See whether the have a new table here.
                            if (!string.Equals(currentTableName, tableName, StringComparison.Ordinal))
                            {
                                // Finish up this attribute.
                                if (currentTable != null)
                                {
                                    currentTable.SetAttributes(currentTableAttributes.ToArray());
                                    needsFilling.Remove(currentTable.Name);
                                }

                                currentTableName       = tableName;
                                currentTableAttributes = new List<OracleAttribute>();
                                // Tables that are unknown, marked as non-existing, or that already
                                // have attributes are skipped. currentTable stays null until the
                                // next table name appears.
                                if (!this.tables.TryGetValue(tableName, out currentTable) ||
                                    currentTable == null || currentTable.AttributesSet)
                                {
                                    // If this is an unknown table or a know view, don't care about it's attributes.
                                    currentTable = null;
                                    continue;
                                }
                            }

                            // We don't care about attributes of unknown tables.
                            if (currentTable != null)
                            {
                                // The running count is passed as the attribute index. For example,
                                // the third column of a table gets index 2, whatever its column_id
                                // in the database.
                                currentTableAttributes.Add(
                                    currentTable.BuildOracleAttribute(currentTableAttributes.Count, dataReader));
                            }
                        }

                        // The last group has no following row to trigger its completion, so it is
                        // completed here after the reader is exhausted.
                        if (currentTable != null)
                        {
                            currentTable.SetAttributes(currentTableAttributes.ToArray());
                            needsFilling.Remove(currentTable.Name);
                        }
                    }
                }
            }

            // Set the attributes of empty tables.
            foreach (OracleTable table in needsFilling.Values)
            {
                // Tables that returned no columns get an empty attribute array. Synonyms and
                // objects owned by other schemas are left unset, so they are read when they are
                // opened.
                if (table != null && !table.IsSynonym && !table.AttributesSet &&
                    string.Equals(table.Owner, this.schemaName, StringComparison.Ordinal))
                {
                    /* This will set the attributes to an empty array - preventing it from being read later.
                       We don't care about foreign tables. We always check these. The current schema will be
                       pre-filled. */
                    table.SetAttributes(new OracleAttribute[0]);
                }
            }
        }

        /// <summary>
        /// Reads user spatial meta data for all specified tables with their attributes.
        /// This method cares for creating any missing table instance as well as for defining the attributes being
        /// spatial information.
        /// </summary>
        /// <param name="tableNames">
        /// Reads only the specified tables with their attributes or all regular, existing user tables, if
        /// <code>null</code>.
        /// </param>
        private void ReadUserTableSpatialMetaData(List<string> tableNames)
        {
            IEnumerable<KeyValuePair<string, IList<DataParameter>>> queries;
            AVLTree<string, OracleTable> needsFilling;
            if (tableNames == null)
            {
                queries = new[] { new KeyValuePair<string, IList<DataParameter>>(string.Empty, null) };
                needsFilling = this.tables.Clone();
            }
            else
            {
                // Resolve the statement.
                OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(this.connection);
                // Unlike the other templates, the spatial metadata template has no WHERE clause of
                // its own, so the generated condition is prefixed with " WHERE " instead of " AND
                // ".
                queries =
                    sqlBuilder.BuildMultipleInConditionsEnumerable(
                        "table_name", DbDataType.String, tableNames, tableNameParameter, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => null))
                        .Select(
                            pair => new KeyValuePair<string, IList<DataParameter>>(" WHERE " + pair.Key, pair.Value));

                // Find all tables which need to be extended.
                needsFilling = new AVLTree<string, OracleTable>(this.tables.Comparer);
                foreach (string tableName in tableNames)
                {
                    OracleTable table;

                    if (this.tables.TryGetValue(tableName, out table))
                    {
                        needsFilling.Put(table.Name, table);
                    }
                }
            }

            OracleStructureSupport support = new OracleStructureSupport(this.connection);

            foreach (var query in queries)
            {
                // Rows are not ordered here. Grouping by table still expects the rows of one table
                // to arrive together; if a table appears again after another, it starts a new
                // group and is skipped as already set.
                using (Command command = new Command(string.Format(selectUserSpatialMetadataTemplate, query.Key), this.connection))
                {
                    if (query.Value != null)
                    {
                        command.Parameters.AddRange(query.Value);
                    }

                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        string currentTableName = null;
                        Dictionary<string, KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>> currentTableMetaDataMap = null;
                        OracleTable currentTable = null;

                        while (dataReader.Read())
                        {
                            string tableName = dataReader.GetString(0);

                            // See whether the have a new table here.
                            if (!string.Equals(currentTableName, tableName, StringComparison.Ordinal))
                            {
                                // Finish up this attribute.
                                if (currentTable != null)
                                {
                                    currentTable.SetSpatialMetaData(currentTableMetaDataMap);
                                    needsFilling.Remove(currentTable.Name);
                                }

                                currentTableName = tableName;
                                // Geometry column names are matched ordinally within one table. A
                                // duplicate column row would make Dictionary.Add throw.
                                currentTableMetaDataMap = new Dictionary<string, KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>>(StringComparer.Ordinal);

                                if (!this.tables.TryGetValue(tableName, out currentTable) ||
                                    currentTable == null || currentTable.SpatialMetaDataSet)
                                {
                                    // If this is an unknown table or a know view, don't care about it's attributes.
                                    currentTable = null;
                                    continue;
                                }
                            }

                            // We don't care about attributes of unknown tables.
                            if (currentTable != null)
                            {
                                string geometryColumnName = dataReader.GetString(1);
                                // A null SRID yields null coordinate system details instead of a
                                // lookup.
                                CoordinateSystemDetails csDetail =
                                    !dataReader.IsDBNull(2)
                                        ? support.GetCoordinateSystemDetails(dataReader.GetInt32(2))
                                        : null;
                                // The diminfo column at index 3 is decoded by OracleTable.
                                var dimInfo = OracleTable.ReadDimInfo(dataReader, 3);

                                currentTableMetaDataMap.Add(geometryColumnName, new KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>(csDetail, dimInfo));
                            }
                        }

                        if (currentTable != null)
                        {
                            // Finish up the last table.
                            currentTable.SetSpatialMetaData(currentTableMetaDataMap);
                            needsFilling.Remove(currentTable.Name);
                        }
                    }
                }
            }

            // Set the attributes of empty tables.
            foreach (OracleTable table in needsFilling.Values)
            {
                // Tables with no spatial rows get null metadata, which marks them as read so that
                // they are not queried again.
                if (table != null && !table.IsSynonym && !table.SpatialMetaDataSet &&
                    string.Equals(table.Owner, this.schemaName, StringComparison.Ordinal))
                {
                    /* This will set the meta data to an empty dictionary - preventing it from being read later.
                       We don't care about foreign tables. We always check these. The current schema will be
                       pre-filled. */
                    table.SetSpatialMetaData(null);
                }
            }
        }

        /// <summary>
        /// Reads all user tables with their primary and unique key constraints. This method cares for creating any
        /// missing table instance as well as for extending it's attributes by defining the key constraints they
        /// participate in.
        /// </summary>
        /// <param name="tableNames">
        /// Reads only the specified tables with their constraint information or all regular, existing user tables, if
        /// <code>null</code>.
        /// </param>
        private void ReadUserTableConstraints(List<string> tableNames)
        {
            IEnumerable<KeyValuePair<string, IList<DataParameter>>> queries;
            AVLTree<string, OracleTable> needsFilling;

            if (tableNames == null)
            {
                queries    = new[] { new KeyValuePair<string, IList<DataParameter>>(string.Empty, null) };
                needsFilling            = this.tables.Clone();
            }
            else
            {
                // Resolve the statement.
                OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(this.connection);
                queries =
                    sqlBuilder.BuildMultipleInConditionsEnumerable(
                        "table_name", DbDataType.String, tableNames, tableNameParameter, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => null))
                        .Select(
                            pair => new KeyValuePair<string, IList<DataParameter>>(" AND " + pair.Key, pair.Value));

                // Find all tables which need to be extended.
                needsFilling = new AVLTree<string, OracleTable>(this.tables.Comparer);
                foreach (string tableName in tableNames)
                {
                    OracleTable table;

                    if (this.tables.TryGetValue(tableName, out table))
                    {
                        needsFilling.Put(table.Name, table);
                    }
                }
            }

            foreach (var query in queries)
            {
                // Rows are ordered by table, constraint and column position. Grouping relies on
                // this ordering, and so does the column order inside each key.
                using (Command command = new Command(string.Format(selectUserConstraintsTemplate, query.Key), this.connection))
                {
                    if (query.Value != null)
                    {
                        command.Parameters.AddRange(query.Value);
                    }

                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        string currentTableName    = null;
                        string currentConstraintName = null;
                        bool currentConstraintIsPrimaryKey = false;
                        List<OracleAttribute> currentConstraintAttributes = null;
                        OracleTable currentTable = null;

                        Dictionary<string, OracleAttribute> attributeMap = null;
                        string primaryKeyName = null;
                        List<OracleAttribute> primaryKey = null;
                        List<KeyValuePair<string, OracleAttribute[]>> uniqueKeys = null;

                        while (dataReader.Read())
                        {
                            string tableName      = dataReader.GetString(0);
                            string constraintName = dataReader.GetString(1);

                            // See whether we have a new table here.
                            if (!string.Equals(currentTableName, tableName, StringComparison.Ordinal))
                            {
                                // Finish up this table.
                                if (currentTable != null)
                                {
                                    if (currentConstraintIsPrimaryKey)
                                    {
                                        primaryKeyName = currentConstraintName;
                                        primaryKey     = currentConstraintAttributes;
                                    }
                                    else
                                    {
                                        uniqueKeys.Add(new KeyValuePair<string, OracleAttribute[]>(
                                            currentConstraintName, currentConstraintAttributes.ToArray()));
                                    }
                                    // Keys are applied only where they are not yet set, so keys
                                    // already known to a cached table are not overwritten.
                                    if (!currentTable.PrimaryKeySet)
                                        currentTable.SetPrimaryKey(primaryKeyName, primaryKey);
                                    if (!currentTable.UniqueConstraintsSet)
                                        currentTable.SetUniqueConstraints(uniqueKeys);
                                    needsFilling.Remove(currentTable.Name);
                                }

                                currentTableName = tableName;
                                currentConstraintName = constraintName;
                                currentConstraintAttributes = new List<OracleAttribute>();

                                // The attribute map translates constraint column names into the
                                // table's existing attribute instances. For unknown tables it is
                                // null, and all their rows are ignored.
                                if (this.tables.TryGetValue(tableName, out currentTable) && currentTable != null)
                                {
                                    attributeMap = currentTable.BuildAttributeMap();
                                }
                                else
                                {
                                    attributeMap = null;
                                    currentTable = null;
                                }
                                primaryKeyName = null;
                                primaryKey     = null;
                                uniqueKeys     = new List<KeyValuePair<string, OracleAttribute[]>>();
                            }
                            else if (!string.Equals(currentConstraintName, constraintName))
                            {
                                // Finish up this constraint.
                                if (currentConstraintIsPrimaryKey)
                                {
                                    primaryKeyName = currentConstraintName;
                                    primaryKey     = currentConstraintAttributes;
                                }
                                else
                                {
                                    uniqueKeys.Add(new KeyValuePair<string, OracleAttribute[]>(
                                        currentConstraintName, currentConstraintAttributes.ToArray()));
                                }

                                currentConstraintName       = constraintName;
                                currentConstraintAttributes = new List<OracleAttribute>();
                            }

                            // We don't care about attributes of unknown tables.
                            if (currentTable != null)
                            {
                                // The constraint type is taken from every row. "P" marks the
                                // primary key and "U" a unique key, since the query selects only
                                // these two types.
                                currentConstraintIsPrimaryKey = string.Equals("P", dataReader.GetString(2), StringComparison.Ordinal);

                                OracleAttribute attribute;
                                // Constraint columns that have no matching attribute are left out,
                                // so the key contains only the attributes the table knows.
                                if (attributeMap.TryGetValue(dataReader.GetString(3), out attribute))
                                {
                                    currentConstraintAttributes.Add(attribute);
                                }
                                // A table with at least one constraint row is removed from the
                                // working set, so the defaults below do not replace its keys.
                                needsFilling.Remove(currentTable.Name);
                            }
                        }

                        // Finish up the last constraint.
                        if (currentTable != null)
                        {
                            if (currentConstraintIsPrimaryKey)
                            {
                                primaryKeyName = currentConstraintName;
                                primaryKey     = currentConstraintAttributes;
                            }
                            else
                            {
                                uniqueKeys.Add(new KeyValuePair<string, OracleAttribute[]>(
                                    currentConstraintName, currentConstraintAttributes.ToArray()));
                            }

                            // The last table is completed here without the "already set" checks
                            // that the in-loop completion uses.
                            currentTable.SetPrimaryKey(primaryKeyName, primaryKey);
                            currentTable.SetUniqueConstraints(uniqueKeys);
                        }
                    }
                }
            }

            // Ensure that all non-virtual ( explicitly accessed ) tables of the current schema know their constraints.
            foreach (OracleTable table in needsFilling.Values)
            {
                // Tables of this schema without constraints get explicit null keys, which marks
                // them as read. Synonyms and objects owned by other schemas stay unset.
                if (table != null && !table.IsSynonym && string.Equals(table.Owner, this.schemaName, StringComparison.Ordinal))
                {
                    /* All current schema tables have to be addressed. We don't care about foreign definitions.
                       These will be set when they are explicitly opened, if they are opened. */
                    if (!table.PrimaryKeySet) 
                        table.SetPrimaryKey(null, null);
                    if (!table.UniqueConstraintsSet)
                        table.SetUniqueConstraints(null);
                }
            }
        }

        /// <summary>
        /// Read the metadata for the given table. If the table cannot be found it is treated as not
        /// existing.
        /// </summary>
        /// <param name="name">The name to lookup within the database.</param>
        /// <returns>The table instance or <code>null</code> if it does not exist.</returns>
        [CanBeNull]
        private OracleTable ReadTable([NotNull] string name)
        {
            // : oracle always use UPPER CASE table names except if created by quoting-around-name-on-creation
            // : in which case the queriable name may be mixed case as well
            if (this.connection == null || this.connection.IsDisposed)
                return null;

            if (this.tables == null)
            {
                this.tables = new AVLTree<string, OracleTable>(StringComparer.OrdinalIgnoreCase);
            }

            OracleTable result = null;

            // Check regular tables for existing table.
            using (Command regularTable = new Command(selectTable, this.connection))
            {
                // The query compares upper(table_name) with upper(:name), so a lookup matches
                // regardless of the case used in the name.
                regularTable.Parameters.Add(new DataParameter(tableNameParameter, DbDataType.String, name, System.Data.ParameterDirection.Input));

                using (DataReader regularReader = regularTable.ExecuteReader())
                {
                    // Each matching row overwrites the result. If names differ only in case, the
                    // last row returned wins.
                    while (regularReader.Read())
                    {
                        this.schemaName = this.schemaName ?? regularReader.GetString(0);
                        string tableName = regularReader.GetString(1);
                        bool temporary   = string.Equals("Y", regularReader.GetString(2), StringComparison.Ordinal);

                        result = new OracleTable(this.connection, this.schemaName, tableName);
                        result.SetIsTemporary(temporary);

                        /* NOTE: We can provide spatial sub selects for Oracle Spatial enabled tables to pre-fetch
                                all required information. We can't however directly read which attributes are
                                spatial attributes. */
                        result.SynonymTarget = null;
                        result.SetViewDefinition(null);
                    }
                }
            }

            // Lookup order is regular table, then synonym, then view. A name found as a table is
            // never looked up as a synonym or view.
            if (result == null)
            {
                // Check synonyms for all nested synonyms and targeted table/views.                
                using (Command synonymTable = new Command(selectSynonymTable, this.connection))
                {
                    synonymTable.Parameters.Add(new DataParameter(tableNameParameter, DbDataType.String, name, System.Data.ParameterDirection.Input));

                    using (DataReader synonymReader = synonymTable.ExecuteReader())
                    {
                        while (synonymReader.Read())
                        {
                            this.schemaName = this.schemaName ?? synonymReader.GetString(0);
                            string synonymName = synonymReader.GetString(1);
                            string targetOwner = synonymReader.GetString(2);
                            string targetTableName = synonymReader.GetString(3);
                            string objectType = synonymReader.GetString(4);

                            OracleTable target;

                            // As in the bulk synonym read, a target owned by another schema gets a
                            // fresh instance, and only targets of this schema are cached.
                            if (!string.Equals(this.schemaName, targetOwner) ||
                                !this.tables.TryGetValue(targetTableName, out target) || target == null)
                            {
                                target = new OracleTable(this.connection, targetOwner, targetTableName);

                                if (string.Equals(this.schemaName, targetOwner, StringComparison.Ordinal))
                                {
                                    // If it's not from a different schema it hasn't yet been read.
                                    this.tables[targetTableName] = target;
                                }
                            }

                            if ("TABLE".Equals(objectType))
                            {
                                target.SetViewDefinition(null);
                                target.SynonymTarget = null;
                            }
                            else if ("VIEW".Equals(objectType))
                            {
                                target.SynonymTarget = null;
                            }
                            else if ("SYNONYM".Equals(objectType))
                            {
                                target.SetViewDefinition(null);
                            }

                            // The synonym instance itself is owned by the current schema, even
                            // when its target belongs to another schema.
                            result = new OracleTable(this.connection, this.schemaName, synonymName);
                            result.SynonymTarget = target;
                            result.SetViewDefinition(null);
                        }
                    }
                }
            }

            if (result == null)
            {
                // Check views for existing view.
                using (Command view = new Command(selectView, this.connection))
                {
                    view.Parameters.Add(new DataParameter(tableNameParameter, DbDataType.String, name, System.Data.ParameterDirection.Input));

                    using (DataReader viewReader = view.ExecuteReader())
                    {
                        while (viewReader.Read())
                        {
                            this.schemaName = this.schemaName ?? viewReader.GetString(0);
                            string viewName = viewReader.GetString(1);
                            // Unlike the bulk view read, the view text is passed as read,
                            // including when it is null.
                            var viewDefinition = viewReader.GetString(2);

                            result = new OracleTable(this.connection, this.schemaName, viewName);
                            result.SetIsTemporary(false);
                            result.SynonymTarget = null;
                            result.SetViewDefinition(viewDefinition);
                        }
                    }
                }
            }

            // The result is stored even when it is null. This acts as a negative cache entry, so
            // repeated lookups of a missing name cost no queries. The key is the requested name,
            // not the name returned by the server; the tree compares keys case-insensitively.
            this.tables[name] = result;
            return result;
        }

        /// <summary>
        /// The base version to allow for more high-level wrappers.
        /// </summary>
        /// <param name="name">The name of the table to create within the database.</param>
        /// <param name="attributes">The attributes which make up the table.</param>
        /// <param name="primaryKeyName">The name of the primary key constraint to create or <code>null</code>.</param>
        /// <param name="primaryKeyAttributes">All attributes comprising the primary key of the table.</param>
        /// <param name="uniqueConstraints">All other constraints that have to be applied.</param>
        /// <param name="temporary">Whether or not to create a temporary table.</param>
        /// <returns>The instance of Table or OracleTable describing the newly created table.</returns>
        private OracleTable CreateTable(
            string name, IList<IAttribute> attributes, string primaryKeyName,
            ICollection<IAttribute> primaryKeyAttributes, IEnumerable<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints, bool temporary)
        {
            // The name is inserted into the DDL unquoted, so Oracle applies its usual identifier
            // rules, including folding to upper case.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            // At least one attribute is required. The closing step removes the trailing ", ",
            // which is only correct when something has been appended.
            if (attributes.Count == 0)
            {
                throw new ArgumentOutOfRangeException("attributes");
            }

            OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(this.connection);
            StringBuilder cmdText = new StringBuilder();

            cmdText.Append("create");

            if (temporary)
            {
                cmdText.Append(" global temporary");
            }

            cmdText.Append(" table "); // separate to allow temporary tables first.
            cmdText.Append(name);
            cmdText.Append(" (");

            // Fill in all attributes.
            foreach (IAttribute attribute in attributes)
            {
                // A null entry in the list is rejected. Nothing has been executed yet at this
                // point, so this is still only argument validation.
                if (attribute == null)
                {
                    throw new ArgumentOutOfRangeException("attributes");
                }

                sqlBuilder.AppendColumnRepresentation(cmdText, attribute);
                cmdText.Append(", ");
            }

            // Fill in the primary key attributes.
            if (primaryKeyAttributes != null && primaryKeyAttributes.Count != 0)
            {
                if (primaryKeyName != null)
                {
                    cmdText.Append("constraint ");
                    cmdText.Append(primaryKeyName);
                    cmdText.Append(' ');
                }

                cmdText.Append("primary key ");
                OracleSqlBuilder.AppendAttributeNameList(cmdText, primaryKeyAttributes);
                
                // When an index tablespace is configured, the primary key index is placed there.
                // An empty setting keeps the database default.
                var indexTablespace = this.connection.ReadDocumentSettings().OracleDatabaseSettings.IndexTablespace;
                if (!string.IsNullOrEmpty(indexTablespace))
                {
                    cmdText.Append(" using index tablespace ");
                    cmdText.Append(indexTablespace);
                }
                
                cmdText.Append(", ");
            }

            // Fill in unique constraints.
            if (uniqueConstraints != null)
            {
                foreach (KeyValuePair<string, IList<IAttribute>> constraint in uniqueConstraints)
                {
                    string constraintName = constraint.Key;
                    ICollection<IAttribute> attributesConstraint = constraint.Value;

                    // Each unique constraint needs at least one attribute. The constraint name may
                    // be null, and then the database generates a name.
                    if (attributesConstraint == null || attributesConstraint.Count == 0)
                    {
                        throw new ArgumentOutOfRangeException("uniqueConstraints");
                    }

                    if (constraintName != null)
                    {
                        cmdText.Append("constraint ");
                        cmdText.Append(constraintName);
                        cmdText.Append(' ');
                    }

                    cmdText.Append("unique ");
                    OracleSqlBuilder.AppendAttributeNameList(cmdText, attributesConstraint);

                    // The settings are read again for each constraint. Every unique index goes to
                    // the same configured tablespace as the primary key index.
                    var indexTablespace = this.connection.ReadDocumentSettings().OracleDatabaseSettings.IndexTablespace;
                    if (!string.IsNullOrEmpty(indexTablespace))
                    {
                        cmdText.Append(" using index tablespace ");
                        cmdText.Append(indexTablespace);
                    }

                    cmdText.Append(", ");
                }
            }

            // Removes the trailing ", " that every column and constraint entry leaves. For
            // example, "(a number, b number, " becomes "(a number, b number".
            cmdText.Length -= 2;
            cmdText.Append(')');

            // Rows of the global temporary table are kept across commits for the whole session,
            // not deleted when a commit happens.
            if (temporary)
            {
                // preserve rows -> contents are preserved until the end of session.
                //   If you put preserve rows - the lifetime is the whole session, so everything is still associated
                //   with the temp tables.
                // on commit - preserve the rows I don't want to delete, whatever.
                cmdText.Append(" on commit preserve rows");

                // A temporary tablespace is added only when one is configured. Otherwise the
                // database places the table in its default temporary tablespace.
                var temporaryTablespace = this.connection.ReadDocumentSettings().OracleDatabaseSettings.TemporaryTablespace;
                if (!string.IsNullOrEmpty(temporaryTablespace))
                {
                    cmdText.Append(" tablespace ");
                    cmdText.Append(temporaryTablespace);
                }
                
            }

            // Create the table.
            using (Command command = new Command(cmdText.ToString(), this.connection))
            {
                command.ExecuteNonQuery();
            }

            // Return it. Part of the transaction never fails.
            return this.ReadTable(name);
        }

        /// <summary>
        /// Loads all sequences ( not synonyms ) of this schema into cache.
        /// </summary>
        private void ReadAllSequences()
        {
            if (this.sequences == null)
            {
                this.sequences = new AVLTree<string, OracleSequence>(StringComparer.OrdinalIgnoreCase);
            }

            // Regular sequences are read first, so synonyms whose targets are in this schema can
            // find those instances already in the cache.
            this.ReadRegularUserSequences();

            List<KeyValuePair<OracleSequence, KeyValuePair<string, string>>> needTarget = new List<KeyValuePair<OracleSequence, KeyValuePair<string, string>>>();

            this.ReadUserSynonymSequences(needTarget);

            foreach (var entry in needTarget)
            {
                OracleSequence synonym = entry.Key;
                string targetOwner     = entry.Value.Key;
                string targetName      = entry.Value.Value;

                // Find this instance in our tables, if we already access this one.
                OracleSequence target;
                // A target in another schema gets a new instance that is not cached. A target in
                // this schema that was not read yet is created and cached.
                if (!string.Equals(this.schemaName, targetOwner) || !this.sequences.TryGetValue(targetName, out target) || target == null)
                {
                    // Create a foreign dependency, either if it is from a different user or not yet read.
                    target = new OracleSequence(this.connection, targetOwner, targetName);

                    if (string.Equals(this.schemaName, targetOwner, StringComparison.Ordinal))
                    {
                        // If it's not from a different schema it hasn't yet been read.
                        this.sequences[target.Name] = target;
                    }
                }

                // Finally, specify the target of the synonym.
                synonym.SynonymTarget = target;
            }

            // The flag is set after the synonyms are resolved, so GetAllSequences and
            // TryGetSequence only treat the cache as complete once the targets are in place.
            this.readObjects |= ReadObjects.Sequences;
        }

        /// <summary>
        /// Loads all regular sequence ( not synonyms ) of this schema into cache.
        /// </summary>
        private void ReadRegularUserSequences()
        {
            if (this.sequences == null)
            {
                this.sequences = new AVLTree<string, OracleSequence>(StringComparer.OrdinalIgnoreCase);
            }

            using (Command command = new Command(selectSequences, this.connection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        string sequenceName = dataReader.GetString(1);

                        // Skip existing regular sequences.
                        OracleSequence sequence;
                        // Existing non-null instances are kept, so synonym targets that point at
                        // them stay the same objects.
                        if (!this.sequences.TryGetValue(sequenceName, out sequence) || sequence == null)
                        {
                            this.schemaName  = this.schemaName ?? dataReader.GetString(0);
                            sequence         = new OracleSequence(this.connection, this.schemaName, sequenceName);
                            this.sequences[sequenceName] = sequence;
                        }

                        // No synonym target.
                        sequence.SynonymTarget = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads all synonyms pointing to a regular sequence. Since the synonym itself doesn't necessarily define
        /// a sequence type it may point to a different sequence or even a synonym. In that case the target is only
        /// remembered and has to be filled out later when the original target is finally evaluated.
        /// </summary>
        /// <param name="needTarget">The set of all found synonyms.</param>
        private void ReadUserSynonymSequences(List<KeyValuePair<OracleSequence, KeyValuePair<string, string>>> needTarget)
        {
            if (this.sequences == null)
            {
                this.sequences = new AVLTree<string, OracleSequence>(StringComparer.OrdinalIgnoreCase);
            }

            using (Command command = new Command(selectSynonymSequences, this.connection))
            {
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string synonymName = reader.GetString(1);

                        /* Skip existing regular sequences ( because it's possible to have a sequence with a name
                           identical to that of an existing synonym ). Also, declare foreign targets as known. */
                        OracleSequence synonym;
                        // A regular sequence and a synonym may share a name. The regular instance
                        // is then reused for the synonym row.
                        if (!this.sequences.TryGetValue(synonymName, out synonym) || synonym == null)
                        {
                            this.schemaName  = this.schemaName ?? reader.GetString(0);
                            synonym          = new OracleSequence(this.connection, this.schemaName, synonymName);
                            this.sequences[synonymName] = synonym;
                        }

                        // Only synonyms without a target are queued. Their owner and name are
                        // collected so that resolution can happen after the reader is closed.
                        if (!synonym.SynonymTargetSet)
                        {
                            string targetOwner = reader.GetString(2);
                            string targetName  = reader.GetString(3);

                            // Remember that this synonyms needs a target.
                            needTarget.Add(new KeyValuePair<OracleSequence, KeyValuePair<string, string>>(
                                synonym, new KeyValuePair<string, string>(targetOwner, targetName)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read the meta data for the given sequence. If the sequence cannot be found it is treated as not
        /// existing.
        /// </summary>
        /// <param name="name">The name to lookup within the database.</param>
        /// <returns>The table instance or <code>null</code> if it does not exist.</returns>
        private OracleSequence ReadSequence(string name)
        {
            if (this.sequences == null)
            {
                this.sequences = new AVLTree<string, OracleSequence>(StringComparer.OrdinalIgnoreCase);
            }

            OracleSequence result = null;

            // Check regular sequences for existing sequence.
            using (Command regularSequence = new Command(selectSequence, this.connection))
            {
                regularSequence.Parameters.Add(new DataParameter(sequenceNameParameter, DbDataType.String, name, System.Data.ParameterDirection.Input));

                using (DataReader regularReader = regularSequence.ExecuteReader())
                {
                    while (regularReader.Read())
                    {
                        this.schemaName = this.schemaName ?? regularReader.GetString(0);
                        string sequenceName = regularReader.GetString(1);

                        // Each matching row replaces the result. The name comparison ignores case,
                        // so the last row wins if several names differ only in case.
                        result = new OracleSequence(this.connection, this.schemaName, sequenceName) {SynonymTarget = null};
                    }
                }
            }

            // Synonyms are looked up only when no regular sequence matched the name.
            if (result == null)
            {
                // Check synonyms for all nested synonyms and targeted sequences.                
                using (Command synonymSequence = new Command(selectSynonymSequence, this.connection))
                {
                    synonymSequence.Parameters.Add(new DataParameter(sequenceNameParameter, DbDataType.String, name, System.Data.ParameterDirection.Input));

                    using (DataReader synonymReader = synonymSequence.ExecuteReader())
                    {
                        while (synonymReader.Read())
                        {
                            this.schemaName = this.schemaName ?? synonymReader.GetString(0);
                            string synonymName = synonymReader.GetString(1);
                            string targetOwner = synonymReader.GetString(2);
                            string targetSequenceName = synonymReader.GetString(3);

                            OracleSequence target;

                            if (!string.Equals(this.schemaName, targetOwner) || !this.sequences.TryGetValue(targetSequenceName, out target) || target == null)
                            {
                                target = new OracleSequence(this.connection, targetOwner, targetSequenceName);

                                if (string.Equals(this.schemaName, targetOwner, StringComparison.Ordinal))
                                {
                                    // If it's not from a different schema it hasn't yet been read.
                                    this.sequences[targetSequenceName] = target;
                                }
                            }

                            result = new OracleSequence(this.connection, this.schemaName, synonymName) { SynonymTarget = target };
                        }
                    }
                }
            }

            // As with tables, a missing sequence is cached as null under the requested name, so
            // TryGetSequence reports it unknown without querying again.
            this.sequences[name] = result;
            return result;
        }
    }
}
