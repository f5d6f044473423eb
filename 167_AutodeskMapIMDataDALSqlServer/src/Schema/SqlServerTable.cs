/*
 * Represents one table, view or synonym of a SQL Server catalog, or the result shape of a reader,
 * for the schema layer's CommonTable contract. Catalog facts are read lazily by queries against
 * the sys views of the object's own database, keyed by object id, and cached in fields; indexes
 * are built over the cached columns, so reading Indexes may first read Attributes. A resolvable
 * synonym takes its target's columns, and a virtual table is filled from the reader at
 * construction and never read again. The DDL methods compose statements from the object name, run
 * them, and clear the caches the change makes stale.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    /// <summary>
    /// A table, view or synonym of a SQL Server schema, or the virtual table of a reader's result.
    /// Columns, indexes and constraints are read from the catalog on first use and kept until
    /// <see cref="Reset"/>.
    /// </summary>
    public class SqlServerTable : CommonTable
    {
        /// <summary>The kind of catalog object (sys.objects.type).</summary>
        public enum ObjectType
        {
            Table,
            View,
            Synonym
        }

        /// <summary>
        /// Bound as :id in every catalog query by CreateCommand.
        /// </summary>
        private const string parameterId = "id";

        /// <summary>
        /// {0} is the database prefix from GetSysPrefix. The first nine selected columns match the
        /// reading order in BuildSqlServerAttribute, and rows come in column id order, which
        /// Attributes keeps.
        /// </summary>
        private const string selectAttributes =
            "select c.column_id, c.name, t.name, c.max_length, c.precision, c.scale, c.is_nullable, c.is_identity, " +
            "convert(nvarchar(max), d.definition), c.object_id " +
            "from {0}sys.columns c inner join {0}sys.types t on (c.user_type_id = t.user_type_id) " +
            "left outer join {0}sys.default_constraints d on (c.default_object_id = d.object_id) " +
            "where c.object_id = :id order by c.column_id";

        /// <summary>
        /// Only clustered and nonclustered indexes (types 1 and 2) and only key columns, not
        /// included ones. Rows are ordered by index and then key position, so the Indexes getter
        /// can group consecutive rows of one index.
        /// </summary>
        private const string selectIndexes =
            "select i.name, i.is_unique, i.is_primary_key, i.is_unique_constraint, ic.column_id " +
            "from {0}sys.indexes i inner join {0}sys.index_columns ic on (i.object_id = ic.object_id and i.index_id = ic.index_id) " +
            "where i.object_id = :id and i.type in (1, 2) and ic.is_included_column = 0 order by i.index_id, ic.key_ordinal";

        private const string selectViewDefinition = "select convert(nvarchar(max), definition) from {0}sys.sql_modules where object_id = :id";

        private const string selectSynonymTarget = "select base_object_name from {0}sys.synonyms where object_id = :id";

        /// <summary>
        /// Distinct names of the objects the view references; ReadRelatedTables resolves each one
        /// by name.
        /// </summary>
        private const string selectViewTargets =
            "select distinct referenced_entity_name from {0}sys.sql_expression_dependencies where referencing_id = :id and referenced_entity_name is not null";

        /// <summary>
        /// Views that depend on this object, combined with synonyms whose base object name resolves
        /// to this object's id.
        /// </summary>
        private const string selectDependentViewsAndSynonyms =
            "select o.name from {0}sys.sql_expression_dependencies d inner join {0}sys.objects o on (d.referencing_id = o.object_id) " +
            "where d.referenced_id = :id and o.type = 'V' " +
            "union select s.name from {0}sys.synonyms s where object_id(s.base_object_name) = :id";

        private readonly int objectId;
        private readonly SqlServerObjectName objectName;
        private readonly ObjectType type;
        private readonly bool isVirtual;

        /// <summary>
        /// Null until first read and nulled again by Reset; the getters hand out copies, so callers
        /// cannot change the cached arrays.
        /// </summary>
        private SqlServerAttribute[] attributes;
        private SqlServerIndex[] indexes;
        /// <summary>
        /// Separate read flags are kept because null is a valid cached result: a view without a
        /// definition row or a synonym without a resolvable target.
        /// </summary>
        private bool viewDefinitionRead;
        private string viewDefinition;
        private bool synonymTargetRead;
        private SqlServerTable synonymTarget;
        /// <summary>
        /// Spatial meta data keyed by column name, loaded for the whole table at once by
        /// ReadSpatialMetaData.
        /// </summary>
        private IDictionary<string, SqlServerAttribute.SqlServerSpatialMetaData> spatialMetaData;

        internal SqlServerTable([NotNull] Connection connection, int objectId, [NotNull] SqlServerObjectName objectName, ObjectType type)
            : base(connection)
        {
            // objectId is stored as given and bound into every catalog query for this table.
            if (objectName == null)
                throw new ArgumentNullException("objectName");
            this.objectId = objectId;
            this.objectName = objectName;
            this.type = type;
        }

        /// <summary>
        /// The virtual table of a reader's result: its columns are the reader's fields, it has no
        /// keys, indexes or catalog object.
        /// </summary>
        internal SqlServerTable([NotNull] Connection connection, [NotNull] DataReader reader)
            : base(connection)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            this.isVirtual = true;
            // A virtual table is named by the reader's command text, taken whole as a simple name.
            this.objectName = new SqlServerObjectName.Simple(reader.Command.CommandText);
            DataReader.FieldInformation[] fields = reader.GetFieldInformation();
            this.attributes = new SqlServerAttribute[fields.Length];
            for (int index = 0; index < fields.Length; ++index)
            {
                DataReader.FieldInformation field = fields[index];
                // Fields without a provider type name get one from GuessTypeName, so an Int32
                // field becomes int.
                string typeName = String.IsNullOrEmpty(field.TypeName) ? GuessTypeName(field.DotNetType) : field.TypeName;
                // Column ids start at 1, as in sys.columns; reader fields are never identity
                // columns and carry no default.
                this.attributes[index] = new SqlServerAttribute(this, index + 1, field.Name, typeName,
                    field.Precision, field.Scale, field.Size, field.Nullable, false, null);
            }
            // Empty indexes and both read flags set mean each lazy getter returns at once, and
            // Reset, which skips virtual tables, never clears them.
            this.indexes = new SqlServerIndex[0];
            this.viewDefinitionRead = true;
            this.synonymTargetRead = true;
        }

        /// <summary>
        /// The catalog type for a .NET type, for reader fields that report none.
        /// </summary>
        internal static string GuessTypeName([CanBeNull] Type dotNetType)
        {
            // Only exact type matches count; null, string and any other unmatched type fall
            // through to nvarchar.
            if (dotNetType == typeof(long)) return "bigint";
            if (dotNetType == typeof(int)) return "int";
            if (dotNetType == typeof(short)) return "smallint";
            if (dotNetType == typeof(byte)) return "tinyint";
            if (dotNetType == typeof(bool)) return "bit";
            if (dotNetType == typeof(double)) return "float";
            if (dotNetType == typeof(float)) return "real";
            if (dotNetType == typeof(decimal)) return "decimal";
            if (dotNetType == typeof(DateTime)) return "datetime2";
            if (dotNetType == typeof(DateTimeOffset)) return "datetimeoffset";
            if (dotNetType == typeof(Guid)) return "uniqueidentifier";
            if (dotNetType == typeof(byte[])) return "varbinary";
            // Subclasses of Geometry or DatabaseValues map to geometry as well.
            if (dotNetType != null && (typeof(Geometry).IsAssignableFrom(dotNetType) || typeof(DatabaseValues).IsAssignableFrom(dotNetType)))
                return "geometry";
            return "nvarchar";
        }

        /// <summary>
        /// The object type for the text of sys.objects.type: "U" a table, "V" a view, "SN" a synonym.
        /// </summary>
        public static ObjectType GetTypeFromString([NotNull] string typeText)
        {
            if (typeText == null)
                throw new ArgumentNullException("typeText");
            // Trimming and upper-casing accept padded or lower-case text such as "U " or "sn".
            switch (typeText.Trim().ToUpperInvariant())
            {
                case "U":
                    return ObjectType.Table;
                case "V":
                    return ObjectType.View;
                case "SN":
                    return ObjectType.Synonym;
                default:
                    // Any other code, for instance "P", throws.
                    throw new ArgumentOutOfRangeException("typeText", typeText, "Not a table, view or synonym.");
            }
        }

        /// <summary>The object id in sys.objects (0 for a virtual table).</summary>
        public int ObjectId
        {
            get { return objectId; }
        }

        /// <summary>The qualified name of the object.</summary>
        [NotNull]
        public SqlServerObjectName ObjectName
        {
            get { return objectName; }
        }

        public ObjectType Type
        {
            get { return type; }
        }

        public override string Owner
        {
            // An unqualified name yields an empty owner, never null.
            get { return objectName.Schema ?? string.Empty; }
        }

        public override string Name
        {
            get { return objectName.Name; }
        }

        public override bool IsTemporary
        {
            // Names starting with "#" cover both local and global temporary tables.
            get { return objectName.Name.StartsWith("#", StringComparison.Ordinal); }
        }

        public override bool IsVirtual
        {
            get { return isVirtual; }
        }

        public override bool IsView
        {
            // A virtual table reports neither view nor synonym whatever its type field holds.
            get { return !isVirtual && type == ObjectType.View; }
        }

        public override bool IsSynonym
        {
            get { return !isVirtual && type == ObjectType.Synonym; }
        }

        public override string ViewDefinition
        {
            get
            {
                // Read at most once until Reset; anything other than a view caches null without
                // running a query.
                if (!viewDefinitionRead)
                {
                    viewDefinition = type == ObjectType.View ? ReadStrings(selectViewDefinition).FirstOrDefault() : null;
                    viewDefinitionRead = true;
                }
                return viewDefinition;
            }
        }

        /// <summary>
        /// The prefix of the catalog views for the database that holds this object, e.g. "[db]." .
        /// </summary>
        internal string GetSysPrefix()
        {
            // Without a database part the schema info's own prefix is used; with one, the sys
            // views of that database are queried instead.
            if (objectName.Database == null)
                return ((SqlServerSchemaInfo)Connection.GetSchemaInfo()).GetSysPrefix();
            var prefix = new StringBuilder();
            SqlServerObjectName.AppendIdentifier(objectName.Database, prefix);
            prefix.Append('.');
            return prefix.ToString();
        }

        #region Columns

        /// <summary>All columns in the order of their column id.</summary>
        [NotNull]
        public List<SqlServerAttribute> Attributes
        {
            get
            {
                // The field is read once into a local, so a Reset between the check and the return
                // cannot make this getter return null.
                SqlServerAttribute[] local = this.attributes;
                if (local == null)
                {
                    // A resolvable synonym builds its columns from the target's columns and this
                    // table; an unresolved one falls through to the catalog query on its own id.
                    if (type == ObjectType.Synonym && SynonymTarget != null)
                    {
                        local = SynonymTarget.Attributes.Select(a => new SqlServerAttribute(this, a)).ToArray();
                    }
                    else
                    {
                        var list = new List<SqlServerAttribute>();
                        using (var command = CreateCommand(selectAttributes))
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                                list.Add(BuildSqlServerAttribute(reader));
                        }
                        local = list.ToArray();
                    }
                    this.attributes = local;
                }
                // A new list on every call; changing it does not touch the cache.
                return new List<SqlServerAttribute>(local);
            }
        }

        /// <summary>
        /// Replaces the cache outright; a later Reset on a catalog table discards it again.
        /// </summary>
        internal void SetAttributes([NotNull] SqlServerAttribute[] value)
        {
            this.attributes = value;
        }

        /// <summary>
        /// A column from a row of the catalog query: column_id, name, type name, max_length,
        /// precision, scale, is_nullable, is_identity, default definition.
        /// </summary>
        internal SqlServerAttribute BuildSqlServerAttribute([NotNull] DataReader reader)
        {
            // Convert accepts whatever numeric type the reader returns for the catalog's small
            // integer columns.
            int columnId = Convert.ToInt32(reader.GetValue(0));
            string name = reader.GetString(1);
            string typeName = reader.GetString(2);
            int? size = reader.IsDBNull(3) ? (int?)null : Convert.ToInt32(reader.GetValue(3));
            int? precision = reader.IsDBNull(4) ? (int?)null : Convert.ToInt32(reader.GetValue(4));
            int? scale = reader.IsDBNull(5) ? (int?)null : Convert.ToInt32(reader.GetValue(5));
            // A DBNull flag counts as false for both nullable and identity.
            bool nullable = !reader.IsDBNull(6) && Convert.ToBoolean(reader.GetValue(6));
            bool isIdentity = !reader.IsDBNull(7) && Convert.ToBoolean(reader.GetValue(7));
            string dataDefault = reader.IsDBNull(8) ? null : reader.GetString(8);
            return new SqlServerAttribute(this, columnId, name, typeName, precision, scale, size, nullable, isIdentity, dataDefault);
        }

        /// <summary>Finds a column by name, ignoring case as SQL Server does.</summary>
        public bool TryGetAttribute([NotNull] string name, [CanBeNull] out SqlServerAttribute attribute)
        {
            // A linear search over a fresh copy of the columns; with several case-variants of one
            // name the first one in column order wins.
            attribute = this.Attributes.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
            return attribute != null;
        }

        [NotNull]
        public SqlServerAttribute GetAttribute([NotNull] string name)
        {
            SqlServerAttribute attribute;
            if (!TryGetAttribute(name, out attribute))
                throw new FieldNotFoundException(this.Name, name, Connection);
            return attribute;
        }

        /// <summary>
        /// The spatial meta data of a geometry column, from the FDO meta data tables; columns not
        /// registered there have none.
        /// </summary>
        [NotNull]
        internal SqlServerAttribute.SqlServerSpatialMetaData ReadSpatialMetaData([NotNull] string columnName)
        {
            // The first request for any column loads the data for all columns, looked up by table
            // name alone, and keeps it until Reset.
            var local = this.spatialMetaData;
            if (local == null)
            {
                local = ((SqlServerSchemaInfo)Connection.GetSchemaInfo()).FdoMetaDataHandler.ReadSpatialMetaData(Name);
                this.spatialMetaData = local;
            }
            SqlServerAttribute.SqlServerSpatialMetaData metaData;
            // Unregistered columns get the shared NoSpatialMetaData value rather than null.
            return local.TryGetValue(columnName, out metaData) ? metaData : SqlServerAttribute.SqlServerSpatialMetaData.NoSpatialMetaData;
        }

        #endregion

        #region Keys and indexes

        /// <summary>Indexes with their columns in key order; primary key and unique constraints included.</summary>
        [NotNull]
        public List<SqlServerIndex> Indexes
        {
            get
            {
                SqlServerIndex[] local = this.indexes;
                if (local == null)
                {
                    // Index rows carry column ids, so the cached columns are mapped by id to turn
                    // each row into a column object.
                    var byColumnId = this.Attributes.ToDictionary(a => a.ColumnId);
                    var result = new List<SqlServerIndex>();
                    string currentName = null;
                    bool unique = false, primaryKey = false, uniqueConstraint = false;
                    var columns = new List<SqlServerAttribute>();
                    // flush closes the current group: it adds the index collected so far, if any,
                    // then empties the column list. ToArray copies the columns because the list is
                    // reused for the next index.
                    Action flush = () =>
                    {
                        if (currentName != null)
                            result.Add(new SqlServerIndex(this, currentName, columns.ToArray(), unique, primaryKey, uniqueConstraint));
                        columns.Clear();
                    };
                    // Only tables are queried; views and synonyms end up with no indexes.
                    if (type == ObjectType.Table)
                    {
                        using (var command = CreateCommand(selectIndexes))
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string name = reader.GetString(0);
                                // A change of name starts a new index: rows PK_t/1, PK_t/2, IX_a/3
                                // give PK_t over columns 1 and 2 and IX_a over column 3.
                                if (!string.Equals(name, currentName, StringComparison.Ordinal))
                                {
                                    flush();
                                    currentName = name;
                                    unique = Convert.ToBoolean(reader.GetValue(1));
                                    primaryKey = Convert.ToBoolean(reader.GetValue(2));
                                    uniqueConstraint = Convert.ToBoolean(reader.GetValue(3));
                                }
                                SqlServerAttribute column;
                                // A column id missing from the cached columns is skipped, so that
                                // index is built with fewer columns.
                                if (byColumnId.TryGetValue(Convert.ToInt32(reader.GetValue(4)), out column))
                                    columns.Add(column);
                            }
                        }
                        // The last group has no following row to close it, so it is flushed here.
                        flush();
                    }
                    local = result.ToArray();
                    this.indexes = local;
                }
                return new List<SqlServerIndex>(local);
            }
        }

        public override string PrimaryKeyName
        {
            get
            {
                // Found among the cached indexes, so this reads the indexes, and with them the
                // columns, if they are not cached yet.
                var index = this.Indexes.FirstOrDefault(i => i.IsPrimaryKey);
                return index == null ? null : index.Name;
            }
        }

        /// <summary>The columns of the primary key; empty if the table has none.</summary>
        [NotNull]
        public List<SqlServerAttribute> PrimaryKey
        {
            get
            {
                var index = this.Indexes.FirstOrDefault(i => i.IsPrimaryKey);
                return index == null ? new List<SqlServerAttribute>() : index.Attributes;
            }
        }

        [CanBeNull]
        public SqlServerTable SynonymTarget
        {
            get
            {
                if (!synonymTargetRead)
                {
                    // The flag is set before the query, so a lookup that fails or finds nothing is
                    // not retried until Reset.
                    synonymTargetRead = true;
                    if (type == ObjectType.Synonym)
                    {
                        string baseName = ReadStrings(selectSynonymTarget).FirstOrDefault();
                        SqlServerTable target;
                        // The base object name may be qualified; only its last part is looked up
                        // in the schema info.
                        if (baseName != null &&
                            ((SqlServerSchemaInfo)Connection.GetSchemaInfo()).TryGetTable(SqlServerObjectName.Parse(baseName).Name, out target))
                            synonymTarget = target;
                    }
                }
                return synonymTarget;
            }
        }

        /// <summary>Forgets the columns, indexes and meta data read so far.</summary>
        public void Reset()
        {
            // Virtual tables keep their reader-derived state, which cannot be read again.
            if (isVirtual)
                return;
            this.attributes = null;
            this.indexes = null;
            this.spatialMetaData = null;
            this.viewDefinitionRead = false;
            this.synonymTargetRead = false;
        }

        /// <summary>Forgets the indexes read so far (after an index was created or dropped).</summary>
        public void ResetIndexes()
        {
            if (!isVirtual)
                this.indexes = null;
        }

        #endregion

        #region Changes

        public override void Analyze()
        {
            // The object name appears as its ToString text here, as in every DDL statement of this
            // class.
            Execute("update statistics " + objectName);
        }

        public override void Drop(bool force)
        {
            string kind = type == ObjectType.View ? "view" : type == ObjectType.Synonym ? "synonym" : "table";
            // A forced drop of a table first drops its dependent views and synonyms, each of them
            // forced too.
            if (force && type == ObjectType.Table)
            {
                foreach (var dependent in ((ITable)this).DependentViewsAndSynonyms)
                    dependent.Drop(true);
            }
            // After the drop the schema info is asked to read the table of this name again.
            Execute("drop " + kind + " " + objectName);
            ((SqlServerSchemaInfo)Connection.GetSchemaInfo()).ReadTable(Name);
        }

        public override void AddAttributes(ICollection<IAttribute> attributes)
        {
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            // An empty collection sends no statement.
            if (attributes.Count == 0)
                return;
            var builder = new SqlServerSqlBuilder(Connection);
            var sql = new StringBuilder("alter table ");
            sql.Append(objectName).Append(" add ");
            foreach (IAttribute attribute in attributes)
            {
                // A null element throws before any SQL runs, since the statement is executed only
                // after the loop.
                if (attribute == null)
                    throw new ArgumentOutOfRangeException("attributes");
                builder.AppendColumnRepresentation(sql, attribute);
                sql.Append(", ");
            }
            // Removes the trailing ", ": "add a int, b int, " becomes "add a int, b int".
            sql.Length -= 2;
            Execute(sql.ToString());
            // A full Reset because the columns changed and cached indexes refer to column objects.
            Reset();
        }

        public override void ChangePrimaryKey(string primaryKeyName, IList<IAttribute> primaryKey)
        {
            // The current key is dropped before the new one is added; a null or empty list leaves
            // the table without a primary key.
            string existing = this.PrimaryKeyName;
            if (existing != null)
                DropUniqueConstraint(existing);
            if (primaryKey != null && primaryKey.Count > 0)
                AddConstraint(primaryKeyName, "primary key", primaryKey);
            // Reset clears the columns as well, although DropUniqueConstraint has already cleared
            // the indexes.
            Reset();
        }

        public override void DropUniqueConstraint(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            var sql = new StringBuilder("alter table ");
            sql.Append(objectName).Append(" drop constraint ");
            SqlServerObjectName.AppendIdentifier(name, sql);
            Execute(sql.ToString());
            // Only the indexes are cleared: dropping a constraint changes the index list, not the
            // columns.
            ResetIndexes();
        }

        public override void AddUniqueConstraint(string constraintName, IList<IAttribute> attributes)
        {
            AddConstraint(constraintName, "unique", attributes);
            ResetIndexes();
        }

        public override void AddIndex(string indexName, bool unique, IEnumerable<IAttribute> attributes)
        {
            if (string.IsNullOrEmpty(indexName))
                throw new ArgumentNullException("indexName");
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            var sql = new StringBuilder(unique ? "create unique index " : "create index ");
            SqlServerObjectName.AppendIdentifier(indexName, sql);
            sql.Append(" on ").Append(objectName).Append(' ');
            SqlServerSqlBuilder.AppendAttributeNameList(sql, attributes);
            Execute(sql.ToString());
            ResetIndexes();
        }

        private void AddConstraint([CanBeNull] string constraintName, [NotNull] string kind, [NotNull] IEnumerable<IAttribute> attributes)
        {
            if (attributes == null)
                throw new ArgumentNullException("attributes");
            var sql = new StringBuilder("alter table ");
            sql.Append(objectName).Append(" add ");
            // Without a name the clause has no constraint part and SQL Server picks the name.
            if (!string.IsNullOrEmpty(constraintName))
            {
                sql.Append("constraint ");
                SqlServerObjectName.AppendIdentifier(constraintName, sql);
                sql.Append(' ');
            }
            // The statement reads "alter table t add constraint pk primary key" followed by the
            // column list.
            sql.Append(kind).Append(' ');
            SqlServerSqlBuilder.AppendAttributeNameList(sql, attributes);
            Execute(sql.ToString());
        }

        #endregion

        #region Catalog access

        private Command CreateCommand(string statement)
        {
            // Every catalog statement gets the database prefix in {0} and the object id bound as
            // id; the caller disposes the command.
            var command = new Command(string.Format(statement, GetSysPrefix()), Connection);
            command.Parameters.Add(new DataParameter(parameterId, DbDataType.Int32, objectId, ParameterDirection.Input));
            return command;
        }

        private List<string> ReadStrings(string statement)
        {
            var result = new List<string>();
            // Virtual tables have no catalog object, so they get an empty list without a query.
            if (isVirtual)
                return result;
            using (var command = CreateCommand(statement))
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // DBNull rows are skipped, so the result holds only real strings.
                    if (!reader.IsDBNull(0))
                        result.Add(reader.GetString(0));
                }
            }
            return result;
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Names the schema info cannot resolve are left out of the result.
        /// </summary>
        private List<SqlServerTable> ReadRelatedTables(string statement)
        {
            var schemaInfo = (SqlServerSchemaInfo)Connection.GetSchemaInfo();
            var result = new List<SqlServerTable>();
            foreach (string name in ReadStrings(statement))
            {
                SqlServerTable table;
                if (schemaInfo.TryGetTable(name, out table))
                    result.Add(table);
            }
            return result;
        }

        #endregion

        #region Explicit interface implementation

        protected override IList<IAttribute> GetAttributesForExplicitImplementation()
        {
            return this.Attributes.Cast<IAttribute>().ToList();
        }

        protected override bool TryGetAttributeForExplicitImplementation(string name, out IAttribute attribute)
        {
            SqlServerAttribute found;
            bool result = this.TryGetAttribute(name, out found);
            attribute = found;
            return result;
        }

        protected override IList<IAttribute> GetPrimaryKeyForExplicitImplementation()
        {
            var primaryKey = this.PrimaryKey;
            // An empty key is reported to the interface as null, not as an empty list.
            return primaryKey.Count == 0 ? null : primaryKey.Cast<IAttribute>().ToList();
        }

        protected override IEnumerable<KeyValuePair<string, IList<IAttribute>>> GetUniqueConstraintsForExplicitImplementation()
        {
            // Only indexes flagged as unique constraints count, which leaves out the primary key
            // and plain unique indexes.
            return this.Indexes.Where(i => i.IsUniqueConstraint)
                .Select(i => new KeyValuePair<string, IList<IAttribute>>(i.Name, i.Attributes.Cast<IAttribute>().ToList()))
                .ToList();
        }

        protected override ICollection<ITable> GetViewTargetsForExplicitImplementation()
        {
            // Anything other than a view has no view targets and gets an empty list without a
            // query.
            if (type != ObjectType.View)
                return new List<ITable>();
            return ReadRelatedTables(selectViewTargets).Cast<ITable>().ToList();
        }

        protected override ICollection<ITable> GetDependentViewsAndSynonymsForExplicitImplementation()
        {
            return ReadRelatedTables(selectDependentViewsAndSynonyms).Cast<ITable>().ToList();
        }

        protected override ITable GetSynonymTargetForExplicitImplementation()
        {
            return this.SynonymTarget;
        }

        protected override IEnumerable<IIndex> GetIndexesForExplicitImplementation()
        {
            return this.Indexes.Cast<IIndex>().ToList();
        }

        /// <summary>SQL Server has no row-id pseudo column.</summary>
        protected override IAttribute GetRowIdPseudoAttributeForExplicitImplementation()
        {
            return null;
        }

        #endregion
    }
}
