using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.SqLite.Spatial;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Structure;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Schema
{
    /// <summary>
    /// Represents a table or view in SQLite.
    /// </summary>
    public class SqLiteTable : CommonTable
    {
        // Names of the system tables, compared case-insensitively.
        private static HashSet<string> SystemTableNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "TB_SEQUENCE_EMULATION", SqLiteConstants.FdoColumnsTableName,
            SqLiteConstants.GeometryColumnsTableName, SqLiteConstants.SpatialRefSysTableName
        };

        private const string parameterName = "name";
        private const string selectAttributes = "PRAGMA table_info({0})";
        private const string sqlAnalyzeTable = "ANALYZE {0}";
        private const string selectAutoIndexes =
            "SELECT name FROM sqlite_master WHERE type = 'index' AND sql IS NULL AND tbl_name = :name " +
            "UNION SELECT name FROM sqlite_temp_master WHERE type = 'index' AND sql IS NULL AND tbl_name = :name";
        private const string selectIndexes = "PRAGMA index_list({0})";
        private const string selectIndexDetails = "PRAGMA index_info({0})";
        private const string selectSecondaryObjects =
            "SELECT type, name, sql FROM sqlite_master WHERE NOT (sql IS NULL OR type IN ('table', 'view')) AND " +
            "tbl_name = :name " +
            "UNION SELECT type, name, sql FROM sqlite_temp_master WHERE NOT " +
            "(sql IS NULL OR type IN ('table', 'view')) AND tbl_name = :name";
        private const string selectSpatialMetaDataSql =
            "SELECT gc.f_geometry_column, gc.srid, sr.sr_xytol " +
            "FROM geometry_columns gc LEFT OUTER JOIN spatial_ref_sys sr ON (gc.srid = sr.srid) WHERE " +
            "gc.f_table_name = :name";

        // Helper class to encapsulate all unimportant information about a secondary object.
        private class SecondaryObject
        {
            public readonly string Type, Name, Sql;

            public SecondaryObject(string type, string name, string sql)
            {
                if (String.IsNullOrEmpty(type))
                {
                    throw new ArgumentNullException("type");
                }
                if (String.IsNullOrEmpty(name))
                {
                    throw new ArgumentNullException(parameterName);
                }
                if (String.IsNullOrEmpty(sql))
                {
                    throw new ArgumentNullException("sql");
                }
                this.Type = type;
                this.Name = name;
                this.Sql = sql;
            }

            public void Recreate(Connection connection)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }
                using (Command command = new Command(this.Sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        private readonly string name;
        private SqLiteAttribute[] attributes;
        private string primaryKeyName;
        private SqLiteAttribute[] primaryKey;
        private KeyValuePair<string, SqLiteAttribute[]>[] uniqueConstraints;
        private string viewDefinition;
        private SqLiteTable[] viewTargets;
        private SqLiteTable[] dependentViewsAndSynonyms;
        private bool isTemporary;
        private bool isVirtual;
        private SqLiteIndex[] indexes;

        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
        internal SqLiteTable(Connection connection, string name)
            : base(connection)
        {
            if (name == null)
            {
                throw new ArgumentNullException(parameterName);
            }
            this.name = name;
        }

        internal SqLiteTable(Connection connection, DataReader reader)
            : base(connection)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            this.name = reader.Command.CommandText;
            this.isVirtual = true;
            DataReader.FieldInformation[] fieldInformation = reader.GetFieldInformation();
            this.attributes = new SqLiteAttribute[fieldInformation.Length];
            for (int index = 0; index < fieldInformation.Length; ++index)
            {
                DataReader.FieldInformation fi = fieldInformation[index];
                string type = fi.TypeName;
                if (String.IsNullOrEmpty(type))
                {
                    // Guess type
                    if (typeof(String).Equals(fi.DotNetType))
                    {
                        type = "TEXT";
                    }
                    else if (typeof(Int32).Equals(fi.DotNetType) || typeof(Int64).Equals(fi.DotNetType))
                    {
                        type = "INTEGER";
                    }
                    else if (typeof(Double).Equals(fi.DotNetType) || typeof(Decimal).Equals(fi.DotNetType))
                    {
                        type = "REAL";
                    }
                    else if (typeof(DatabaseValues).IsAssignableFrom(fi.DotNetType))
                    {
                        type = "FDO_GEOM_BLOB";
                    }
                    else if (typeof(Byte[]).Equals(fi.DotNetType))
                    {
                        type = "BLOB";
                    }
                    else if (typeof(DateTime).Equals(fi.DotNetType))
                    {
                        type = "DATETIME";
                    }
                    else
                    {
                        type = "TEXT";
                    }
                }
                SqLiteAttribute attribute = new SqLiteAttribute(this, index, fi.Name.ToUpperInvariant(), fi.Nullable, type, null);
                this.attributes[index] = attribute;
            }
            this.primaryKey = new SqLiteAttribute[0];
            this.uniqueConstraints = new KeyValuePair<string, SqLiteAttribute[]>[0];
            this.isTemporary = false;
            this.indexes = new SqLiteIndex[0];
        }

        /// <summary>
        /// Gets whether this table supports the insert of a record that when inserted generates a record that immediately can
        /// be returned. This value may for example be <c>false</c> on views that do not support such a type of insert, and
        /// also when the underlying database does not support any kind of insert at all.
        /// </summary>
        public override bool SupportsInsertAndReturn
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the owner of this table in the database (where relevant).
        /// </summary>
        public override String Owner
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public override String Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the list of all attributes in order as specified during table creation.
        /// </summary>
        public List<SqLiteAttribute> Attributes
        {
            get
            {
                SqLiteAttribute[] localAttributes = this.attributes;
                if (localAttributes == null)
                {
                    List<SqLiteAttribute> list = new List<SqLiteAttribute>();
                    SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
                    String escaped = builder.GetSqlLiteral(this.name, DbDataType.String, null);
                    using (Command command = new Command(String.Format(selectAttributes, escaped), this.Connection))
                    {
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                list.Add(this.BuildSqLiteAttribute(reader));
                            }
                        }
                    }
                    list.Sort((x, y) => x.Position.CompareTo(y.Position));
                    localAttributes = list.ToArray();
                    // The cache is stored before the spatial metadata is merged, because
                    // TryGetAttribute below reads this.attributes and would otherwise recurse into
                    // this getter.
                    this.attributes = localAttributes;

                    // Get spatial meta data for all spatial attributes and merge with the attribute list above
                    SqLiteSchemaInfo info = (SqLiteSchemaInfo)this.Connection.GetSchemaInfo();
                    SqLiteTable dummy1, dummy2;
                    // Spatial metadata is queried only when both spatial_ref_sys and
                    // geometry_columns exist, so plain databases skip the join.
                    if (info.TryGetTable(SqLiteConstants.SpatialRefSysTableName, out dummy1) &&
                        info.TryGetTable(SqLiteConstants.GeometryColumnsTableName, out dummy2))
                    {
                        try
                        {
                            using (Command cmd = new Command(SqLiteTable.selectSpatialMetaDataSql, this.Connection))
                            {
                                cmd.Parameters.Add(new DataParameter(parameterName, DbDataType.String, this.Name,
                                                                     ParameterDirection.Input));
                                SqLiteStructureSupport spatialSupport = null;
                                using (DataReader reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        String column = reader.GetString(0);
                                        ICsDescription coordSys;
                                        if (reader.IsDBNull(1))
                                        {
                                            coordSys = null;
                                        }
                                        else
                                        {
                                            long srid = reader.GetInt64(1);
                                            // create the structural support if necessary and fetch the metadata
                                            spatialSupport = spatialSupport ?? new SqLiteStructureSupport(this.Connection);
                                            coordSys = spatialSupport.GetCoordinateSystem(srid);
                                        }
                                        // A null tolerance in the left join stays null instead of
                                        // becoming zero.
                                        decimal? xyTolerance = reader.IsDBNull(2) ? default(Nullable<decimal>) : reader.GetDecimal(2);
                                        SpatialMetaData metaData = new SpatialMetaData(this.Name, column, coordSys, xyTolerance);
                                        SqLiteAttribute attribute;
                                        // geometry_columns rows naming a column the table does not
                                        // have are ignored.
                                        if (TryGetAttribute(metaData.Column, out attribute))
                                        {
                                            attribute.SpatialMetaData = metaData;
                                        }
                                    }
                                }
                            }
                        }
                        catch (MissingOrInvalidColumnNameException)
                        {
                            // It may happen that the database is corrupt, missing element in the index as well as the spatial metadata.
                            // In that case, we cannot do anything, so we just swallow the exception.
                        }
                    }
                }
                // A copy is returned so that callers cannot change the cached array.
                return new List<SqLiteAttribute>(localAttributes);
            }
        }

        internal void SetAttributes(SqLiteAttribute[] value)
        {
            this.attributes = value;
        }

        /// <summary>
        /// Gets the attribute of this table with the given name.
        /// </summary>
        /// <param name="name">An attribute name.</param>
        /// <returns>A SQLite attribute.</returns>
        [DelegationMethodAttribute]
        public SqLiteAttribute GetAttribute(String name)
        {
            SqLiteAttribute attribute;
            if (!TryGetAttribute(name, out attribute))
            {
                throw new FieldNotFoundException(this.Name, name, base.Connection);
            }
            return attribute;
        }

        /// <summary>
        /// Tries to get the attribute with the given name, and returns true if the attribute exists. If the attribute does
        /// not exist, the <paramref name="attribute"/> parameter will be null, otherwise it will contain the SQLite
        /// attribute.
        /// </summary>
        /// <param name="name">An attribute name.</param>
        /// <param name="attribute">A variable holding the SQLite attribute upon return in the case the attribute exists.</param>
        /// <returns>True if the attribute was found; false otherwise.</returns>
        public bool TryGetAttribute(string name, out SqLiteAttribute attribute)
        {
            SqLiteAttribute[] list = this.attributes;
            // The field is read again rather than the local, but both hold the same reference
            // here; a null cache is filled through the Attributes getter.
            if (this.attributes == null)
            {
                List<SqLiteAttribute> attributes = this.Attributes; // fills cached array
                list = this.attributes;
            }
            for (int index = 0; index < list.Length; ++index)
            {
                // Names are matched case-insensitively, while BuildAttributeMap and FindInList
                // compare with Ordinal.
                if (String.Equals(list[index].Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    attribute = list[index];
                    return true;
                }
            }
            attribute = null;
            return false;
        }

        /// <summary>
        /// Gets the name of the primary key index if any. If there is no explicit primary key created, this value corresponds
        /// to the rowid optionally declared as INTEGER PRIMARY KEY at table creation, or null if none.
        /// </summary>
        public override String PrimaryKeyName
        {
            get
            {
                if (this.indexes == null)
                {
                    // Cached information not available, thus read the information and fill caches
                    List<SqLiteIndex> dummy = this.Indexes;
                }
                return this.primaryKeyName;
            }
        }

        /// <summary>
        /// Gets the primary key attributes of this table. If no primary key is defined, this value is null.
        /// </summary>
        public List<SqLiteAttribute> PrimaryKey
        {
            get
            {
                // An empty array caches the answer "no primary key" so that the attributes are not
                // scanned again; callers still get null.
                if (this.primaryKey != null)
                {
                    // Resolved into array, either (non-empty) primary key or an empty array
                    return this.primaryKey.Length == 0 ? null : new List<SqLiteAttribute>(this.primaryKey);
                }
                List<SqLiteAttribute> attributes = null;
                SqLiteAttribute[] localAttributes = this.attributes;
                if (localAttributes == null)
                {
                    List<SqLiteAttribute> dummy = this.Attributes; // fills cached array
                    localAttributes = this.attributes;
                }
                for (int index = 0; index < localAttributes.Length; ++index)
                {
                    if (localAttributes[index].IsPartOfPrimaryKey)
                    {
                        if (attributes == null)
                        {
                            attributes = new List<SqLiteAttribute>();
                        }
                        attributes.Add(localAttributes[index]);
                    }
                }
                // The cache never holds null after this point, so later calls return at the first
                // check.
                this.primaryKey = attributes == null ? new SqLiteAttribute[0] : attributes.ToArray();
                return attributes;
            }
        }

        /// <summary>
        /// Gets the list of unique constraints on this table. Newly added constraints are appended to the end, and the
        /// returned list is always sorted so that references into this container with an index position does not change
        /// unless constraints were deleted, in which case newly appended constrained may get assigned an index position
        /// of a previously existing (and meanwhile deleted) constraint. In such a situation it is the responsibility of the
        /// caller to compensate for this inconsistency. If the table has no unique constraints, the result is an empty
        /// collection.
        /// </summary>
        public IEnumerable<KeyValuePair<string, List<SqLiteAttribute>>> UniqueConstraints
        {
            get
            {
                KeyValuePair<string, SqLiteAttribute[]>[] localUniqueConstraints = this.uniqueConstraints;
                // Reading Indexes fills uniqueConstraints as a side effect; it always sets the
                // field, possibly to an empty array.
                if (localUniqueConstraints == null)
                {
                    List<SqLiteIndex> dummy = this.Indexes;
                    localUniqueConstraints = this.uniqueConstraints;
                }
                for (int index = 0; index < localUniqueConstraints.Length; ++index)
                {
                    KeyValuePair<string, SqLiteAttribute[]> constraint = localUniqueConstraints[index];
                    // Each constraint is handed out as a fresh list, so callers that modify it do
                    // not change the cache.
                    yield return new KeyValuePair<string, List<SqLiteAttribute>>(constraint.Key,
                        new List<SqLiteAttribute>(constraint.Value));
                }
            }
        }

        /// <summary>
        /// Gets the view definition of this table, or null if the table is not derived from a view definition.
        /// </summary>
        public override String ViewDefinition
        {
            get { return this.viewDefinition; }
        }

        internal void SetViewDefinition(string value)
        {
            this.viewDefinition = value;
        }

        /// <summary>
        /// If this table is a view definition, returns a list of all tables (including synonyms) on which this view
        /// definition depends. This container never contains null references in case this is a valid view.
        /// If this is no view, an empty container is always returned.
        /// </summary>
        public List<SqLiteTable> ViewTargets
        {
            get
            {
                SqLiteTable[] view = this.viewTargets;
                if (view != null)
                {
                    return new List<SqLiteTable>(view);
                }
                List<SqLiteTable> results = new List<SqLiteTable>();
                string definition = this.ViewDefinition;
                if (!string.IsNullOrEmpty(definition))
                {
                    try
                    {
                        Autodesk.Map.IM.Collections.Generic.HashSet<string> tableNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();
                        using (Command command = new Command("explain " + definition, this.Connection))
                        {
                            using (DataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    string operationName = reader.GetString(1);
                                    if (string.Equals("TableLock", operationName, StringComparison.Ordinal))
                                    {
                                        // This command leads to a table lock, so it is a table on which our view is based.
                                        string tableName = reader.GetString(5);
                                        // The set drops duplicate names when a view locks the same
                                        // table more than once.
                                        tableNames.Put(tableName);
                                    }
                                }
                            }
                        }
                        SqLiteSchemaInfo info = (SqLiteSchemaInfo)this.Connection.GetSchemaInfo();
                        foreach (string tableName in tableNames)
                        {
                            SqLiteTable tableOrView;
                            if (!info.TryGetTable(tableName, out tableOrView))
                            {
                                // Names the schema info does not know, such as tables created
                                // since the schema was read, get a fresh SqLiteTable so that the
                                // result holds no nulls.
                                tableOrView = new SqLiteTable(Connection, tableName);
                            }
                            results.Add(tableOrView);
                        }
                    }
                    catch (DatabaseException)
                    {
                        string msg = String.Format("Unable to get view targets for {0}, definition probably invalid:\n{1}",
                            this.Name, this.viewDefinition);
                        var log = log4net.LogManager.GetLogger(GetType());
                        log.Warn(msg);
                    }
                }
                // The result is cached even when empty, so a failing definition is explained only
                // once.
                this.viewTargets = results.ToArray();
                return results;
            }
        }

        /// <summary>
        /// Gets the dependent views and synonyms on this table (including system tables where applicable). These views and
        /// synonyms refer to this table via a subquery in their view definition. If no such dependent views or synonyms
        /// exist, an empty container is returned.
        /// </summary>
        public List<SqLiteTable> DependentViewsAndSynonyms
        {
            get
            {
                SqLiteTable[] view = this.dependentViewsAndSynonyms;
                if (view != null)
                {
                    return new List<SqLiteTable>(view);
                }

                List<SqLiteTable> dependents = new List<SqLiteTable>();
                SqLiteSchemaInfo info = (SqLiteSchemaInfo)this.Connection.GetSchemaInfo();
                foreach (SqLiteTable table in info.GetAllViews())
                {
                    foreach (SqLiteTable target in table.ViewTargets)
                    {
                        // Names are compared with Ordinal here, so a view that names this table in
                        // other letter case is not counted as dependent.
                        if (string.Equals(this.Name, target.Name, StringComparison.Ordinal))
                        {
                            dependents.Add(table);
                            // One match is enough; the break keeps a view from being added twice.
                            break;
                        }
                    }
                }
                this.dependentViewsAndSynonyms = dependents.ToArray();
                return dependents;
            }
        }

        /// <summary>
        /// Gets whether the table or view is temporary or not.
        /// </summary>
        public override bool IsTemporary
        {
            get { return this.isTemporary; }
        }

        internal void SetIsTemporary(bool value)
        {
            this.isTemporary = value;
        }

        /// <summary>
        /// Gets whether this table is a system table in the underlying schema.
        /// </summary>
        public override bool IsSystemTable
        {
            get
            {
                return SqLiteTable.SystemTableNames.Contains(this.name);
            }
        }

        /// <summary>
        /// Gets whether this table is virtual and is not corresponding to a real table or view in the underlying schema.
        /// </summary>
        public override bool IsVirtual
        {
            get
            {
                return this.isVirtual;
            }
        }

        /// <summary>
        /// Lets the underlying relational database analyze the current state of this table in order to make optimal decisions
        /// about its use in subsequent operations.
        /// </summary>
        public override void Analyze()
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            // The table name goes into ANALYZE unquoted.
            using (Command command = new Command(String.Format(SqLiteTable.sqlAnalyzeTable, this.Name), this.Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets the list of all indexes defined on this table sorted first by the number of attributes in the index, and
        /// then by the order of attributes within the index.
        /// </summary>
        public List<SqLiteIndex> Indexes
        {
            get
            {
                SqLiteIndex[] localIndexes = this.indexes;
                if (localIndexes != null)
                {
                    return new List<SqLiteIndex>(localIndexes);
                }

                // First build name-sensitive array of attributes
                Dictionary<string, SqLiteAttribute> nameMap = this.BuildAttributeMap();

                SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
                List<SqLiteIndex> results = new List<SqLiteIndex>();
                String escaped = builder.GetSqlLiteral(this.name, DbDataType.String, null);
                using (Command command = new Command(String.Format(SqLiteTable.selectIndexes, escaped), this.Connection))
                {
                    using (DataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            String name = reader.GetString(1);
                            bool unique = reader.GetInt32(2) != 0;
                            List<SqLiteAttribute> attributes = new List<SqLiteAttribute>();
                            using (Command indexCommand = new Command(String.Format(SqLiteTable.selectIndexDetails,
                                builder.GetSqlLiteral(name, DbDataType.String, null)), this.Connection))
                            {
                                using (DataReader indexReader = indexCommand.ExecuteReader())
                                {
                                    while (indexReader.Read())
                                    {
                                        String attrName = indexReader.GetString(2);
                                        // The map keys are the upper-cased attribute names, so
                                        // the column name reported by index_info is upper-cased
                                        // the same way before the lookup.
                                        attributes.Add(nameMap[attrName.ToUpperInvariant()]);
                                    }
                                }
                            }
                            // Index attributes are reordered by table position, not by their order
                            // in the index, so CompareAttributeLists compares them by column
                            // position.
                            attributes.Sort((x, y) => x.Position.CompareTo(y.Position));
                            SqLiteIndex newIndex = new SqLiteIndex(this, name, attributes.ToArray(), unique);
                            results.Add(newIndex);
                        }
                    }
                }

                // Sort list by the attribute positions of the indexes
                results.Sort((x, y) => CompareAttributeLists(x.Attributes, y.Attributes));

                // Read the names of automatically generated indexes
                HashSet<String> autoIndexNames = new HashSet<string>(StringComparer.Ordinal);
                if (results.Count != 0)
                {
                    using (Command command = new Command(SqLiteTable.selectAutoIndexes, this.Connection))
                    {
                        command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, this.name,
                                                                 ParameterDirection.Input));
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                autoIndexNames.Add(reader.GetString(0));
                            }
                        }
                    }
                }

                // Now set IsAutoIndex attribute of automatically generated indexes and also try to find the primary key and
                // all unique constraints
                this.primaryKeyName = null;
                // PrimaryKey is read from the attribute cache, not from the indexes, so this does
                // not recurse into Indexes.
                List<SqLiteAttribute> primaryKeyAttributes = this.PrimaryKey;
                bool rowidIsUnresolved = false;
                var tempList = new List<KeyValuePair<string, SqLiteAttribute[]>>();
                foreach (SqLiteIndex index in results)
                {
                    if (autoIndexNames.Contains(index.Name))
                    {
                        // This index is automatically generated
                        index.IsAutoIndex = true;

                        // Check if this index refers to the primary key when not explicitly declared
                        bool isPrimaryKeyIndex = false;
                        // Only the first auto index whose attributes equal the primary key can be
                        // taken as the primary key index; once rowidIsUnresolved is set, later
                        // auto indexes become unique constraints.
                        if (!rowidIsUnresolved &&
                            CompareAttributeLists(index.Attributes, primaryKeyAttributes) == 0)
                        {
                            if (primaryKeyAttributes.Count == 1 &&
                                String.Equals("INTEGER", primaryKeyAttributes[0].DataType, StringComparison.OrdinalIgnoreCase))
                            {
                                // Check if it is an ordinary rowid column. For some reason SQLite reports the automatic
                                // primary key pseudo index as attribute "Column" instead of "Rowid" in its execution
                                // plan.
                                using (Command isRowIdCommand = new Command(String.Format("explain select {0} from {1}", this.PrimaryKey[0].Name, this.name), this.Connection))
                                {
                                    using (DataReader dataReader = isRowIdCommand.ExecuteReader())
                                    {
                                        // A rowid access in the execution plan indicates that the attribute is either an
                                        // ordinary rowid or an alias of one.
                                        bool? indexAccessesRowid = null;
                                        while (dataReader.Read())
                                        {
                                            String operation = dataReader.GetString(1);
                                            if (string.Equals("Rowid", operation, StringComparison.Ordinal) ||
                                                string.Equals("IdxRowid", operation, StringComparison.Ordinal))
                                            {
                                                indexAccessesRowid = true;
                                            }
                                            else if (string.Equals("Column", operation, StringComparison.Ordinal))
                                            {
                                                // A Column step sets false only if no Rowid step was
                                                // seen before, so one Rowid step anywhere in the
                                                // plan keeps the result true.
                                                indexAccessesRowid = indexAccessesRowid.GetValueOrDefault(); // set to false if not yet set
                                            }
                                        }
                                        // If the plan shows neither Rowid nor Column steps, the
                                        // value stays null and the index is taken as the primary
                                        // key index.
                                        isPrimaryKeyIndex = !indexAccessesRowid.HasValue || !indexAccessesRowid.Value;
                                        rowidIsUnresolved = true;
                                    }
                                }
                            }
                            else
                            {
                                rowidIsUnresolved = true;
                                isPrimaryKeyIndex = true;
                            }
                        }
                        if (isPrimaryKeyIndex)
                        {
                            this.primaryKeyName = index.Name;
                        }
                        else
                        {
                            tempList.Add(new KeyValuePair<string, SqLiteAttribute[]>(
                                index.Name, index.Attributes.ToArray()));
                        }
                    }
                }

                // Build array of unique constraints (even if empty)
                this.uniqueConstraints = tempList.ToArray();

                // Set primary key name cache (ROWID: pseudo primary key as the result of declaring a rowid alias as
                // INTEGER PRIMARY KEY).
                if (primaryKeyAttributes != null)
                {
                    // A primary key with no matching auto index is a rowid alias, so the literal
                    // text "INTEGER PRIMARY KEY" stands in as its name.
                    this.primaryKeyName = primaryKeyName ?? "INTEGER PRIMARY KEY";
                }

                // Convert indexes result to array and store to table cache
                this.indexes = results.ToArray();

                // Return result
                return results;
            }
        }

        /// <summary>
        /// Drops this table from the underlying data store. If a view is dependent on this table, an exception is thrown.
        /// </summary>
        /// <remarks>
        /// Dropping a view will remove all other views that may depend on this view as well except for views that are virtual
        /// and not stored in the database.
        /// </remarks>
        [DelegationMethodAttribute]
        public override void Drop(bool force)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            
            InternalDrop(force);

            // After the drop, this object is marked virtual, so schema-changing calls on it throw
            // InvalidOperationException.
            isVirtual = true;
        }

        /// <summary>
        /// Adds the given attribute to the end of the table. If the attribute is non-nullable and the table is non-empty, an
        /// InvalidOperationException will be thrown. If the attribute is non-nullable and the table is empty, a workaround
        /// is applied in order to create the attributes. Any index information is not preserved in that workaround.
        /// </summary>
        /// <param name="attribute">An attribute to add.</param>
        public override void AddAttribute(IAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentOutOfRangeException("attributes");
            }
            // Check if the caller is trying to add a non-nullable column (which is currently not supported by SQLite)
            if (!attribute.Nullable && attribute.Default == null && attribute.GetDefaultValue() == null)
            {
                // Check if the table is empty, and if so, apply a special workaround to this
                if (!this.IsTableEmpty())
                {
                    // Not supported by SQLite. Note that using the workaround will destroy data (thus we only apply the
                    // workaround on empty tables).
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotAddNotNullField);
                }
                else
                {
                    // Apply the workaround. The workaround will reset the attribute and index cache in the table and thus
                    // ensures the new attribute becomes visible.
                    this.AddAttributeWorkaround(false, attribute);
                }
            }
            else
            {
                // Normal non-special case
                StringBuilder alter = new StringBuilder();
                alter.Append("alter table ");
                alter.Append(this.name);
                alter.Append(" add ");

                SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
                builder.AppendColumnRepresentation(alter, attribute);

                using (Command command = new Command(alter.ToString(), this.Connection))
                {
                    // The cache is cleared before the statement runs, so a failed ALTER also
                    // forces the schema to be read again.
                    Reset();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Adds all attributes from the given container to the table. An invalid argument exception will be thrown if any
        /// table exists already with the given name, or if any of the attributes are non-nullable and the table is non-empty.
        /// If the attribute is non-nullable and the table is empty, a workaround is applied in order to create the
        /// attributes. Any index information is not preserved in that workaround.
        /// </summary>
        /// <param name="attributes">A container with attributes to add.</param>
        public void AddAttributes(ICollection<SqLiteAttribute> attributes)
        {
            if (IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }
            foreach (SqLiteAttribute attribute in attributes)
            {
                AddAttribute(attribute);
            }
        }

        /// <summary>
        /// Adds all attributes from the given container to the table. An invalid argument exception will be thrown if any
        /// table exists already with the given name, or if any of the attributes are non-nullable and the table is non-empty.
        /// If the attribute is non-nullable and the table is empty, a workaround is applied in order to create the
        /// attributes. Any index information is not preserved in that workaround.
        /// </summary>
        /// <param name="attributes">A container with attributes to add.</param>
        public override void AddAttributes(ICollection<IAttribute> attributes)
        {
            if (IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }
            // The loop casts each element to SqLiteAttribute, so an IAttribute of another type
            // throws InvalidCastException.
            foreach (SqLiteAttribute attribute in attributes)
            {
                AddAttribute(attribute);
            }
        }

        /// <summary>
        /// Drops the existing primary key of this table and creates a new primary key with the given name (if specified) and
        /// with the given attributes (if specified). If no name is given, a default name will be assigned. If no attributes
        /// are specified, the same behavior as dropping the primary key of the table will occur.
        /// </summary>
        /// <param name="primaryKeyName">The name of the primary key as returned by <see cref="IIndex.Name"/> after creation.
        /// If null a default name will be assigned.</param>
        /// <param name="primaryKey">The primary key attributes or null if the primary key should be dropped.</param>
        [DelegationMethodAttribute]
        public void ChangePrimaryKey(String primaryKeyName, IList<SqLiteAttribute> primaryKey)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }

            List<IAttribute> converted = null;
            if (primaryKey != null)
            {
                converted = new List<IAttribute>(primaryKey.Count);
                foreach (var attr in primaryKey)
                {
                    converted.Add(attr);
                }
            }
            this.ChangePrimaryKey(primaryKeyName, converted);
        }

        /// <summary>
        /// Drops the existing primary key of this table if any and creates a new primary key with the given name (if specified)
        /// and with the given attributes (if specified). If no name is given, a default name will be assigned. If no
        /// attributes are specified, the same behavior as dropping the primary key of the table will occur.
        /// </summary>
        /// <param name="primaryKeyName">The name of the primary key as returned by IIndex.Name after creation.
        /// If null a default name will be assigned.</param>
        /// <param name="primaryKey">The primary key attributes or null if the primary key should be dropped.</param>
        public override void ChangePrimaryKey(String primaryKeyName, IList<IAttribute> primaryKey)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            List<KeyValuePair<string, IList<IAttribute>>> tempUniqueConstraints =
                new List<KeyValuePair<string, IList<IAttribute>>>();
            // Existing unique constraints are carried over unchanged; only the primary key is
            // replaced.
            foreach (KeyValuePair<string, List<SqLiteAttribute>> constraint in UniqueConstraints)
            {
                tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraint.Key,
                    (IList<IAttribute>)ConvertSqLiteAttributeList(constraint.Value)));
            }
            ChangeConstraints(primaryKeyName, primaryKey, tempUniqueConstraints);
        }

        /// <summary>
        /// Drops the unique constraint with the given name, if and only it exists. If the constraint does not exist, an
        /// exception will be thrown.
        /// </summary>
        /// <param name="name">The name of an existing unique constraint to drop.</param>
        public override void DropUniqueConstraint(String name)
        {
            if (IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(parameterName);
            }

            // Build a list of unique constraints without the one we want to delete
            List<KeyValuePair<string, IList<IAttribute>>> tempUniqueConstraints =
                new List<KeyValuePair<string, IList<IAttribute>>>();
            bool constraintFound = false;
            foreach (KeyValuePair<string, List<SqLiteAttribute>> constraint in UniqueConstraints)
            {
                // Constraint names are matched with ordinal comparison, case-sensitive.
                if (String.Equals(constraint.Key, name))
                {
                    constraintFound = true;
                }
                else
                {
                    tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraint.Key,
                        (IList<IAttribute>)ConvertSqLiteAttributeList(constraint.Value)));
                }
            }
            if (!constraintFound)
            {
                throw new ArgumentOutOfRangeException(parameterName);
            }
            // The current primary key name and attributes are passed back so that the rebuild
            // keeps them.
            ChangeConstraints(PrimaryKeyName, ConvertSqLiteAttributeList(PrimaryKey), tempUniqueConstraints);
        }

        /// <summary>
        /// Adds a unique constraint with the given name and attributes to this table.
        /// </summary>
        /// <param name="constraintName">The name of the constraint.</param>
        /// <param name="attributes">The list of ordered attributes to use for this constraint. The list must not be
        /// empty.</param>
        [DelegationMethodAttribute]
        public void AddUniqueConstraint(String constraintName, IList<SqLiteAttribute> attributes)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (attributes.Count == 0)
            {
                throw new ArgumentOutOfRangeException("attributes");
            }

            List<IAttribute> converted = new List<IAttribute>(attributes.Count);
            foreach (var attr in attributes)
            {
                converted.Add(attr);
            }
            this.AddUniqueConstraint(constraintName, converted);
        }

        /// <summary>
        /// Adds a unique constraint with the given name and attributes to this table. The table is recreated with its
        /// existing primary key and unique constraints plus the new constraint.
        /// </summary>
        /// <param name="constraintName">The name of the constraint. A name must always be set, so this value cannot be null.</param>
        /// <param name="attributes">The list of ordered attributes to use for this constraint. The list must not be
        /// empty.</param>
        public override void AddUniqueConstraint(string constraintName, IList<IAttribute> attributes)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (String.IsNullOrEmpty(constraintName))
            {
                throw new ArgumentNullException("constraintName");
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (attributes.Count == 0)
            {
                throw new ArgumentOutOfRangeException("attributes", "The list was empty.");
            }
            List<KeyValuePair<string, IList<IAttribute>>> tempUniqueConstraints =
                new List<KeyValuePair<string, IList<IAttribute>>>();
            foreach (KeyValuePair<string, List<SqLiteAttribute>> constraint in UniqueConstraints)
            {
                tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraint.Key,
                    (IList<IAttribute>)ConvertSqLiteAttributeList(constraint.Value)));
            }
            tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraintName, attributes));
            // The new constraint is appended last, keeping the earlier constraints' index
            // positions as UniqueConstraints describes.
            ChangeConstraints(PrimaryKeyName, ConvertSqLiteAttributeList(PrimaryKey), tempUniqueConstraints);
        }

        [DelegationMethodAttribute]
        public void AddIndex(String indexName, bool unique, IList<SqLiteAttribute> attributes)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (indexName == null)
            {
                throw new ArgumentNullException("indexName");
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }
            if (attributes.Count == 0)
            {
                throw new ArgumentOutOfRangeException("attributes");
            }

            List<IAttribute> converted = new List<IAttribute>(attributes.Count);
            foreach (var attr in attributes)
            {
                converted.Add(attr);
            }
            this.AddIndex(indexName, unique, converted);
        }

        /// <summary>
        /// Creates an index with the given name on this table using the given attributes.
        /// </summary>
        /// <param name="indexName">The name of the index. A name must always be specified.</param>
        /// <param name="unique">Whether this index is unique or not.</param>
        /// <param name="attributes">The attributes to use in this index. The container must not be empty.</param>
        public override void AddIndex(string indexName, bool unique, IEnumerable<IAttribute> attributes)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }
            if (indexName == null)
            {
                throw new ArgumentNullException("indexName");
            }
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }
            // Count() enumerates the sequence once here, and AppendAttributeNameList enumerates it
            // again, so a one-pass enumerable would come out empty.
            if (attributes.Count() == 0)
            {
                throw new ArgumentOutOfRangeException("attributes");
            }

            StringBuilder create = new StringBuilder();
            create.Append("create");
            if (unique)
            {
                create.Append(" unique");
            }
            create.Append(" index ");
            create.Append(indexName);
            create.Append(" on ");
            create.Append(this.name);
            create.Append(' ');

            SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
            builder.AppendAttributeNameList(create, attributes, true);

            // Execute command
            using (Command command = new Command(create.ToString(), this.Connection))
            {
                // The cache is cleared before execution so that the new index shows up on the next
                // read whether or not the statement succeeds.
                Reset();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets the pseudo attribute to the rowid of this table if one is present and it can be accessed. For views and
        /// virtual tables <c>null</c> is returned.
        /// </summary>
        public SqLiteAttribute GetRowIdPseudoAttribute()
        {
            if (IsView || isVirtual)
            {
                return null;
            }
            // Position -1 keeps the rowid pseudo attribute outside the range of real column
            // positions.
            SqLiteAttribute rowid = new SqLiteAttribute(this, -1, "ROWID", false, "ROWID", null);
            return rowid;
        }

        internal void Reset()
        {
            // A virtual table has no database source to read from, so its caches cannot be rebuilt
            // and a reset is refused.
            if (IsVirtual)
            {
                throw new InvalidOperationException();
            }
            attributes = null;
            primaryKey = null;
            uniqueConstraints = null;
            indexes = null;
        }

        internal SqLiteAttribute BuildSqLiteAttribute(DataReader reader)
        {
            int position = reader.GetInt32(0);
            String name = reader.GetString(1);
            String dataType = reader.GetString(2);
            // The notnull flag is inverted: zero means the column accepts NULL.
            bool nullable = reader.GetInt32(3) == 0;
            string defaultValue = reader.GetString(4);
            // pk is nonzero for every primary key column; its value is the column's position in
            // the key, and only nonzero matters here.
            bool isPartOfPrimaryKey = reader.GetInt32(5) != 0;
            SqLiteAttribute attribute = new SqLiteAttribute(this, position, name.ToUpperInvariant(), nullable, dataType,
                defaultValue);
            if (isPartOfPrimaryKey)
            {
                attribute.IsPartOfPrimaryKey = true;
            }
            return attribute;
        }

        internal Dictionary<String, SqLiteAttribute> BuildAttributeMap()
        {
            Dictionary<string, SqLiteAttribute> nameMap = new Dictionary<string, SqLiteAttribute>(StringComparer.Ordinal);
            foreach (SqLiteAttribute attribute in this.Attributes)
            {
                // Add throws on duplicate names, but the names came upper-cased from table_info,
                // which cannot list one name twice.
                nameMap.Add(attribute.Name, attribute);
            }
            return nameMap;
        }

        internal void InternalDrop(bool force)
        {
            StringBuilder drop = new StringBuilder();
            if (this.IsView)
            {
                drop.Append("drop view ");
                drop.Append(this.name);
            }
            else
            {
                drop.Append("drop table ");
                drop.Append(this.name);
            }
            using (Command command = new Command(drop.ToString(), this.Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        internal bool IsTableEmpty()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(*) from ");
            builder.Append(this.name);
            long count;
            using (Command command = new Command(builder.ToString(), this.Connection))
            {
                count = Convert.ToInt64(command.ExecuteScalar());
            }
            return count == 0;
        }

        /// <summary>
        /// Lists compare element by element by attribute Position, with a null list after any
        /// non-null one. Example: (0,2) against (0,2,5) gives -1, and (1) against (0,4) gives 1.
        /// </summary>
        private int CompareAttributeLists(IList<SqLiteAttribute> x, IList<SqLiteAttribute> y)
        {
            // A null list sorts after any non-null list; two nulls are equal.
            if (x == null)
                return y != null ? 1 : 0; // NULL sorts after non-null
            if (y == null)
                return -1; // Non-null sorts before NULL
            // Both are non-null here, compare element-wise
            for (int index = 0; ; ++index)
            {
                // Equal prefixes: the shorter list sorts first, and equal length gives 0.
                if (index == x.Count)
                    return index == y.Count ? 0 : -1; // Both end - or x ends before y
                if (index == y.Count)
                    return 1; // y ends before x
                int result = x[index].Position.CompareTo(y[index].Position);
                if (result != 0)
                    return result;
            }
        }

        internal void AddAttributeWorkaround(bool keepExistingRows, params IAttribute[] attributes)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }

            // Validate argument
            if (attributes == null)
            {
                throw new ArgumentOutOfRangeException("sqLiteAttributes");
            }
            if (attributes.Length == 0)
            {
                //We dont have to do anything so just return the control.
                return;
            }
            foreach (var attribute in attributes)
            {
                if (attribute == null)
                {
                    throw new ArgumentOutOfRangeException("sqLiteAttributes", "One of the attributes is null.");
                }
            }
            List<SqLiteAttribute> tempAttributes = this.Attributes;
            SqLiteSchemaInfo info = (SqLiteSchemaInfo)Connection.GetSchemaInfo();
            SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
            String tempTableName = null;
            // PrimaryKeyName is read first so that it fills the index cache; PrimaryKey then uses
            // the cache.
            string primaryKeyName = this.PrimaryKeyName; // make sure to fill the cache, and store primary key name
            List<SqLiteAttribute> tempPrimaryKey = this.PrimaryKey; // make cache and store primary key attributes

            // Convert unique contrainst
            var tempUniqueConstraints = new List<KeyValuePair<string, IList<IAttribute>>>();
            foreach (KeyValuePair<string, List<SqLiteAttribute>> constraint in UniqueConstraints)
            {
                tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraint.Key,
                    (IList<IAttribute>)ConvertSqLiteAttributeList(constraint.Value)));
            }

            // Read tables, indexes and triggers that are associated with this table but are not saved as attributes by SQLite
            List<SecondaryObject> secondaryObjects = ReadSecondaryObjects();

            SqLiteTable tempTable = null;

            try
            {
                // We do this operation in a transaction in order to avoid data loss
                using (Transaction trans = Connection.BeginTransaction())
                {
                    // Allocate list of attributes for new table (incl. new attribute, but excl. pseudo column rowid)
                    List<IAttribute> tempSqLiteAttributes = ConvertSqLiteAttributeList(tempAttributes);
                    tempSqLiteAttributes.AddRange(attributes);

                    // When rows are kept, the flow is: copy the data to a temporary table with the
                    // new structure, drop the original, create it anew, copy the data back, and
                    // drop the temporary table.
                    if (keepExistingRows)
                    {
                        // Create temporary table using the new table structure
                        tempTableName = this.Name + "_" + Guid.NewGuid().ToString("N", System.Globalization.CultureInfo.InvariantCulture);
                        tempTable = info.CreateTemporaryTable(tempTableName, tempSqLiteAttributes, null, null, null);

                        // Copy all records from the original table into the new temporary table populating the existing attributes
                        CopyRecords(builder, this, tempTable, tempAttributes, tempAttributes);
                    }

                    // Drop original table
                    InternalDrop(true);

                    // Create new table with the new structure
                    info.InternalCreateTable(name, tempSqLiteAttributes, primaryKeyName, ConvertSqLiteAttributeList(tempPrimaryKey),
                                             tempUniqueConstraints, false);

                    // Copy records back from temporary table to the new table, filling the new attribute
                    if (keepExistingRows)
                    {
                        // Every column of the new structure is copied back, the new ones included,
                        // as the temporary table now holds them.
                        CopyRecords(builder, tempTable, this, tempSqLiteAttributes, tempSqLiteAttributes);

                        // Drop temporary table
                        tempTable.Drop(true);
                        tempTable = null;
                    }

                    // Recreate secondary objects and reset cached state
                    foreach (SecondaryObject secondary in secondaryObjects)
                    {
                        secondary.Recreate(Connection);
                    }
                    // The reset happens inside the transaction, before commit, so cached schema
                    // data never outlives the old table.
                    Reset();

                    // Commit the transaction now
                    trans.Commit();
                }
            }
            catch (System.Exception)
            {
                // Reset this table to force re-reading of attributes and indexes
                Reset();
                if (tempTable != null)
                {
                    // Unknown state of the temporary table, it may or may not exist anymore
                    tempTable.isVirtual = true;
                }
                throw;
            }
        }

        internal void AlterAttributeWorkaround(bool keepExistingRows, SqLiteAttribute sqLiteAttribute, SqLiteAttribute template)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }

            // Validate arguments
            if (sqLiteAttribute == null)
            {
                throw new ArgumentOutOfRangeException("sqLiteAttribute");
            }
            SqLiteAttribute attribute;
            if (!this.TryGetAttribute(sqLiteAttribute.Name, out attribute))
            {
                throw new ArgumentOutOfRangeException("sqLiteAttribute");
            }

            // Read table structure etc.
            List<SqLiteAttribute> tempAttributes = this.Attributes;
            SqLiteSchemaInfo info = (SqLiteSchemaInfo)Connection.GetSchemaInfo();
            SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
            String tempTableName = null;
            string primaryKeyName = this.PrimaryKeyName; // make sure to fill the cache, and store primary key name
            List<SqLiteAttribute> tempPrimaryKey = this.PrimaryKey; // make cache and store primary key attributes

            // Update primary key with new attribute
            int position = FindInList(tempPrimaryKey, attribute);
            if (position >= 0)
            {
                tempPrimaryKey[position] = template;
            }

            // Convert unique contrainsts
            var tempUniqueConstraints = new List<KeyValuePair<string, IList<IAttribute>>>();
            foreach (KeyValuePair<string, List<SqLiteAttribute>> constraint in UniqueConstraints)
            {
                position = FindInList(constraint.Value, attribute);
                if (position >= 0)
                {
                    // This writes into the list copy returned by UniqueConstraints, not into the
                    // cache; the cache is reset after the rebuild.
                    constraint.Value[position] = template;
                }
                tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraint.Key,
                    (IList<IAttribute>)ConvertSqLiteAttributeList(constraint.Value)));
            }

            // Read tables, indexes and triggers that are associated with this table but are not saved as attributes by SQLite
            List<SecondaryObject> secondaryObjects = ReadSecondaryObjects();

            SqLiteTable tempTable = null;

            // Create the temporary table
            try
            {

                // We do this operation in a transaction in order to avoid data loss
                using (Transaction trans = Connection.BeginTransaction())
                {
                    if (keepExistingRows)
                    {
                        // Create temporary table using the new table structure
                        tempTableName = this.Name + "_" + Guid.NewGuid().ToString("N", System.Globalization.CultureInfo.InvariantCulture);
                        // The temporary table keeps the old column definitions, so the data is
                        // copied unchanged before the column type changes.
                        tempTable = info.CreateTemporaryTable(tempTableName, ConvertSqLiteAttributeList(tempAttributes), null, null, null);

                        // Copy all records from the original table into the new temporary table populating the existing attributes
                        CopyRecords(builder, this, tempTable, tempAttributes, tempAttributes);
                    }

                    // Drop original table
                    InternalDrop(true);

                    // Create new table with the new structure
                    List<SqLiteAttribute> newAttributes = new List<SqLiteAttribute>(tempAttributes);
                    position = FindInList(newAttributes, attribute);
                    // The attribute was found by TryGetAttribute above, so the position is
                    // expected to be valid here; template replaces it at the same column position.
                    newAttributes[position] = template;

                    info.InternalCreateTable(name, ConvertSqLiteAttributeList(newAttributes), primaryKeyName, ConvertSqLiteAttributeList(tempPrimaryKey),
                                             tempUniqueConstraints, false);

                    // Copy records back from temporary table to the new table, filling the new attribute
                    if (keepExistingRows)
                    {
                        // The source list holds the old definitions and the target list the new
                        // ones, in the same order, so values move column for column into the
                        // changed column.
                        CopyRecords(builder, tempTable, this, tempAttributes, newAttributes);

                        // Drop temporary table
                        tempTable.Drop(true);
                        tempTable = null;
                    }

                    // Recreate secondary objects and reset cached state
                    foreach (SecondaryObject secondary in secondaryObjects)
                    {
                        secondary.Recreate(Connection);
                    }
                    Reset();

                    // Commit the transaction now
                    trans.Commit();
                }
            }
            catch (System.Exception)
            {
                // Reset this table to force re-reading of attributes and indexes
                Reset();
                if (tempTable != null)
                {
                    // Unknown state of the temporary table, it may or may not exist anymore
                    tempTable.isVirtual = true;
                }
                throw;
            }
        }

        internal void DropAttributesWorkaround(bool keepExistingRows, bool force, params SqLiteAttribute[] sqLiteAttributes)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }

            // Validate argument
            if (sqLiteAttributes == null)
            {
                throw new ArgumentOutOfRangeException("sqLiteAttributes");
            }
            if (sqLiteAttributes.Length == 0)
            {
                return;
            }
            foreach (SqLiteAttribute attribute in sqLiteAttributes)
            {
                if (attribute == null)
                {
                    throw new ArgumentOutOfRangeException("sqLiteAttributes", "One of the attributes is null.");
                }
            }

            // (Re)read all attributes from this table
            List<SqLiteAttribute> attributes = new List<SqLiteAttribute>();
            // Callers' attribute objects are swapped for this table's own instances, and
            // GetAttribute throws FieldNotFoundException for unknown names.
            foreach (SqLiteAttribute sqLiteAttribute in sqLiteAttributes)
            {
                attributes.Add(this.GetAttribute(sqLiteAttribute.Name));
            }

            // Read table structure etc.
            List<SqLiteAttribute> tempAttributes = this.Attributes;
            SqLiteSchemaInfo info = (SqLiteSchemaInfo)Connection.GetSchemaInfo();
            SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);
            String tempTableName = null;
            String primaryKeyName = this.PrimaryKeyName; // make sure to fill the cache, and store primary key name
            List<SqLiteAttribute> tempPrimaryKey = this.PrimaryKey; // make cache and store primary key attributes

            // Update primary key with new attribute
            foreach (SqLiteAttribute attribute in attributes)
            {
                int position = this.FindInList(tempPrimaryKey, attribute);
                if (position >= 0)
                {
                    if (!force)
                    {
                        // When not forced we cannot drop a primary key attribute
                        throw new InvalidOperationException(Properties.Resources.UnableToDropAttribute);
                    }
                    // Dropping any primary key column in force mode removes the whole primary key,
                    // not just that column.
                    primaryKeyName = null;
                    tempPrimaryKey = null;
                    break;
                }
            }

            // Update unique constraints if any, and remove entire constraint which refers to the removed attribute
            List<KeyValuePair<string, IList<IAttribute>>> tempUniqueConstraints =
                new List<KeyValuePair<string, IList<IAttribute>>>();
            foreach (KeyValuePair<string, List<SqLiteAttribute>> constraint in UniqueConstraints)
            {
                bool keepConstraint = true;
                foreach (SqLiteAttribute attribute in attributes)
                {
                    int position = this.FindInList(constraint.Value, attribute);
                    if (position >= 0)
                    {
                        if (!force)
                        {
                            // When not forced we cannot drop a unique constraint attribute
                            throw new InvalidOperationException(Properties.Resources.UnableToDropAttribute);
                        }
                        // A unique constraint that touches a dropped column is removed whole in
                        // force mode.
                        keepConstraint = false;
                        break; // for iterating the SqLiteAttributes
                    }
                }
                if (keepConstraint)
                {
                    tempUniqueConstraints.Add(new KeyValuePair<string, IList<IAttribute>>(constraint.Key,
                        (IList<IAttribute>)ConvertSqLiteAttributeList(constraint.Value)));
                }
            }

            // Update indexes to remove secondary ones that reference the removed attributes
            foreach (SqLiteIndex index in this.Indexes)
            {
                foreach (SqLiteAttribute indexAttribute in index.Attributes)
                {
                    // Names are compared with the caller's attribute objects case-insensitively,
                    // unlike the Ordinal matching in GetRemoved.
                    foreach (SqLiteAttribute attribute in sqLiteAttributes)
                    {
                        if (String.Equals(attribute.Name, indexAttribute.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            // We must drop this index because it cannot exist anymore after the renewed table creation. This
                            // also causes the index to be properly refilled upon the next index request on this table.
                            index.Drop();
                        }
                    }
                }
            }

            // Read tables, indexes and triggers that are associated with this table but are not saved as attributes by SQLite
            List<SecondaryObject> secondaryObjects = ReadSecondaryObjects();

            SqLiteTable tempTable = null;

            // Recreate this table w/o the removed attribute
            try
            {

                // We do this operation in a transaction in order to avoid data loss
                using (Transaction trans = Connection.BeginTransaction())
                {
                    // GetRemoved keeps the columns whose names are not in the drop list; here
                    // include means "found in the drop list".
                    List<IAttribute> newAttributes = this.GetRemoved(tempAttributes, attributes);
                    if (keepExistingRows)
                    {
                        // Create temporary table using the remaining table structure
                        tempTableName = this.Name + "_" + Guid.NewGuid().ToString("N", System.Globalization.CultureInfo.InvariantCulture);
                        tempTable = info.CreateTemporaryTable(tempTableName, newAttributes, null, null, null);

                        // Only the remaining columns go into the temporary table, so the dropped
                        // columns' data is discarded here.
                        this.CopyRecords(builder, this, tempTable, newAttributes, newAttributes);
                    }

                    // Drop original table
                    InternalDrop(true);

                    // Create new table with the new structure
                    info.InternalCreateTable(name, newAttributes, primaryKeyName, ConvertSqLiteAttributeList(tempPrimaryKey),
                                             tempUniqueConstraints, false);

                    // Copy records back from temporary table to the new table, filling the new attribute
                    if (keepExistingRows)
                    {

                        this.CopyRecords(builder, tempTable, this, newAttributes, newAttributes);

                        // Drop temporary table
                        tempTable.Drop(true);
                        tempTable = null;
                    }

                    // Recreate secondary objects and reset cached state
                    foreach (SecondaryObject secondary in secondaryObjects)
                    {
                        // In force mode, a trigger or index that still refers to a dropped column
                        // fails to recreate and is silently lost.
                        try
                        {
                            secondary.Recreate(Connection);
                        }
                        catch (DatabaseException)
                        {
                            // In the case of dropped attribute, secondary objects may refer to the dropped table and thus fail
                            // to recreate. This case we only accept if the caller explicitly states he wants to drop this
                            // attribute in force mode.
                            if (!force)
                            {
                                throw;
                            }
                        }
                    }
                    Reset();

                    // Commit the transaction now
                    trans.Commit();
                }
            }
            catch (System.Exception)
            {
                // Reset this table to force re-reading of attributes and indexes
                Reset();
                if (tempTable != null)
                {
                    // Unknown state of the temporary table, it may or may not exist anymore
                    tempTable.isVirtual = true;
                }
                throw;
            }
        }

        internal void ChangeConstraints(string primaryKeyName, IList<IAttribute> primaryKey, List<KeyValuePair<string, IList<IAttribute>>> uniqueConstraints)
        {
            if (this.IsVirtual)
            {
                throw new InvalidOperationException();
            }

            // Read all attributes without rowid
            List<IAttribute> tempAttributes = ConvertSqLiteAttributeList(this.Attributes);
            SqLiteSchemaInfo info = (SqLiteSchemaInfo)Connection.GetSchemaInfo();
            SqLiteSqlBuilder builder = new SqLiteSqlBuilder(Connection);

            // Read tables, indexes and triggers that are associated with this table but are not saved as attributes by SQLite
            List<SecondaryObject> secondaryObjects = this.ReadSecondaryObjects();

            SqLiteTable tempTable = null;

            try
            {
                // We do this operation in a transaction in order to avoid data loss
                using (Transaction trans = Connection.BeginTransaction())
                {
                    // Create temporary table using the new table structure
                    String tempTableName = this.Name + "_" + Guid.NewGuid().ToString("N", System.Globalization.CultureInfo.InvariantCulture);
                    tempTable = info.CreateTemporaryTable(tempTableName, tempAttributes, null, null, null);

                    // Copy all records from the original table into the new temporary table populating the existing attributes
                    CopyRecords(builder, this, tempTable, tempAttributes, tempAttributes);

                    // Drop original table
                    InternalDrop(true);

                    // Create new table with the new structure
                    info.InternalCreateTable(name, tempAttributes, primaryKeyName, primaryKey,
                                             uniqueConstraints, false);

                    // Copy records back from temporary table to the new table, filling the new attribute
                    CopyRecords(builder, tempTable, this, tempAttributes, tempAttributes);

                    // Recreate secondary objects and reset cached state
                    foreach (SecondaryObject secondary in secondaryObjects)
                    {
                        secondary.Recreate(Connection);
                    }

                    // Drop temporary table
                    tempTable.Drop(true);

                    Reset();

                    // Commit the transaction now
                    trans.Commit();
                }
            }
            catch (System.Exception)
            {
                // Reset this table to force re-reading of attributes and indexes
                Reset();
                if (tempTable != null)
                {
                    // Unknown state of the temporary table, it may or may not exist anymore
                    tempTable.isVirtual = true;
                }
                throw;
            }
        }

        /// <summary>
        /// Matches by exact name, case-sensitive; a null list gives -1, so a table without primary
        /// key never matches.
        /// </summary>
        private int FindInList(IList<SqLiteAttribute> attributes, IAttribute toFind)
        {
            // Validate parameters
            if (toFind == null)
            {
                throw new ArgumentNullException("toFind");
            }
            if (attributes == null)
            {
                return -1;
            }

            for (int index = 0; index < attributes.Count; ++index)
            {
                if (String.Equals(attributes[index].Name, toFind.Name, StringComparison.Ordinal))
                {
                    return index;
                }
            }
            return -1; // not found
        }

        private List<IAttribute> GetRemoved(IList<SqLiteAttribute> attributes, IList<SqLiteAttribute> toRemove)
        {
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }
            if (toRemove == null)
            {
                throw new ArgumentNullException("toRemove");
            }

            List<IAttribute> results = new List<IAttribute>();
            for (int index = 0; index < attributes.Count; ++index)
            {
                bool include = false;
                for (int toIndex = 0; toIndex < toRemove.Count; ++toIndex)
                {
                    // include is true when the column is listed for removal; only the columns not
                    // listed are returned, in table order.
                    if (String.Equals(attributes[index].Name, toRemove[toIndex].Name, StringComparison.Ordinal))
                    {
                        include = true;
                        break;
                    }
                }
                if (!include)
                {
                    results.Add(attributes[index]);
                }
            }
            return results;
        }
        
        /// <summary>
        /// Null in gives null out, so a missing primary key passes through to InternalCreateTable
        /// as null.
        /// </summary>
        private List<IAttribute> ConvertSqLiteAttributeList(IList<SqLiteAttribute> list)
        {
            if (list == null)
            {
                return null;
            }
            List<IAttribute> results = new List<IAttribute>(list.Count);
            foreach (var attr in list)
            {
                results.Add(attr);
            }
            return results;
        }

        /// <summary>
        /// Reads all secondary objects associated with this table, such as indexes, triggers and views (but not select views
        /// that also depend on this table).
        /// </summary>
        /// <returns>A list of secondary objects of this table. The list is sorted in the order of origin from SQLite;
        /// indexes first, then triggers, and then views (on indexes and triggers).</returns>
        private List<SecondaryObject> ReadSecondaryObjects()
        {
            // Read all unimportant references to this table, such as indexes, view and triggers
            List<SecondaryObject> secondaryObjects = new List<SecondaryObject>();
            using (Command command = new Command(selectSecondaryObjects, Connection))
            {
                command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, this.name, ParameterDirection.Input));
                using (DataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        String type = dataReader.GetString(0);
                        String objectName = dataReader.GetString(1);
                        String sql = dataReader.GetString(2);
                        secondaryObjects.Add(new SecondaryObject(
                            type, objectName, sql));
                    }
                }
            }
            return secondaryObjects;
        }

        /// <summary>
        /// This overload only widens the element type to IAttribute for the general overload.
        /// </summary>
        private void CopyRecords(ISqlBuilder builder, SqLiteTable source, SqLiteTable target,
                                        List<SqLiteAttribute> sourceAttributes, List<SqLiteAttribute> targetAttributes)
        {
            CopyRecords(builder, source, target, ConvertSqLiteAttributeList(sourceAttributes), ConvertSqLiteAttributeList(targetAttributes));
        }

        ///<summary>
        ///Copies all records of the source table into the target table.
        ///</summary>
        ///<param name="builder">An ISqlBuilder object to use for method.</param>
        ///<param name="source">The source table.</param>
        ///<param name="target">The target table.</param>
        ///<param name="sourceAttributes">The attributes read from the source table.</param>
        ///<param name="targetAttributes">The attributes written into the target table.</param>
        private void CopyRecords(ISqlBuilder builder, ITable source, ITable target,
                                        List<IAttribute> sourceAttributes, List<IAttribute> targetAttributes)
        {
            StringBuilder copyInBuilder = new StringBuilder();
            copyInBuilder.Append("insert into ");
            copyInBuilder.Append(target.Name);
            copyInBuilder.Append(' ');

            SqLiteSqlBuilder dataBuilder = new SqLiteSqlBuilder(Connection);
            // The true flag makes the list parenthesized for the insert target; the select list
            // gets false.
            dataBuilder.AppendAttributeNameList(copyInBuilder, targetAttributes, true);

            copyInBuilder.Append(" select ");

            dataBuilder.AppendAttributeNameList(copyInBuilder, sourceAttributes, false);

            copyInBuilder.Append(" from ");
            copyInBuilder.Append(source.Name);
            using (Command command = new Command(copyInBuilder.ToString(), Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        #region Explicit interface implementation

        /// <summary>
        /// This method provides a generic access to the attributes of this table.
        /// </summary>
        /// <returns>A generic container with the attributes of this table.</returns>
        protected override IList<IAttribute> GetAttributesForExplicitImplementation()
        {
            SqLiteAttribute[] localAttributes = this.attributes;
            if (localAttributes == null)
            {
                List<SqLiteAttribute> dummy = this.Attributes; // fills the cached array
                localAttributes = this.attributes;
            }

            List<IAttribute> attributes = new List<IAttribute>(localAttributes.Length);
            for (int index = 0; index < localAttributes.Length; ++index)
            {
                attributes.Add(localAttributes[index]);
            }
            return attributes;
        }

        /// <summary>
        /// This method tries to find an attribute of the given name and returns true if such an attribute exists. In that
        /// case the attribute parameter will be non-null and contain the found attribute (otherwise it will be null).
        /// </summary>
        /// <param name="name">The assumed name of an attribute.</param>
        /// <param name="attribute">An output parameter that will contain the found attribute if return value is true.</param>
        /// <returns>True if the attribute with the given name was found; false otherwise.</returns>
        [DelegationMethodAttribute]
        protected override bool TryGetAttributeForExplicitImplementation(String name, out IAttribute attribute)
        {
            SqLiteAttribute found;
            bool result = this.TryGetAttribute(name, out found);
            if (result)
            {
                attribute = found;
                return true;
            }
            attribute = null;
            return false;
        }

        /// <summary>
        /// Gets the attributes that make up the primary key of this table. The underlying relational database may provide
        /// pseudo-primary keys (implicit rowids, for example) that do not get returned by this attribute. If the table or
        /// view has no primary key, null is returned.
        /// </summary>
        protected override IList<IAttribute> GetPrimaryKeyForExplicitImplementation()
        {
            SqLiteAttribute[] localPrimaryKey = this.primaryKey;
            if (localPrimaryKey == null)
            {
                List<SqLiteAttribute> dummy = this.PrimaryKey; // fills cached array
                localPrimaryKey = this.primaryKey;
            }

            // Check though if there is no primary key at all
            if (localPrimaryKey.Length == 0)
            {
                return null; // There is no primary key
            }

            List<IAttribute> primaryKey = new List<IAttribute>(localPrimaryKey.Length);
            for (int index = 0; index < localPrimaryKey.Length; ++index)
            {
                primaryKey.Add(localPrimaryKey[index]);
            }
            return primaryKey;
        }

        /// <summary>
        /// Gets the unique constraints on this table. Each constraint contains a name and a collection of attribute names
        /// associated with that constraint. If no constraints are set on this table, an empty enumerable is returned.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, IList<IAttribute>>> GetUniqueConstraintsForExplicitImplementation()
        {
            KeyValuePair<string, SqLiteAttribute[]>[] localUniqueConstraints = this.uniqueConstraints;
            if (localUniqueConstraints == null)
            {
                // Starting the enumeration runs the iterator body up to its first yield, which
                // reads Indexes and fills uniqueConstraints even when there are none.
                foreach (KeyValuePair<string, List<SqLiteAttribute>> dummy in this.UniqueConstraints) { break; } // fill cache
                localUniqueConstraints = this.uniqueConstraints;
            }

            for (int index = 0; index < localUniqueConstraints.Length; ++index)
            {
                KeyValuePair<string, SqLiteAttribute[]> constraint = localUniqueConstraints[index];
                List<IAttribute> attributes = new List<IAttribute>(constraint.Value.Length);
                for (int attributeIndex = 0; attributeIndex < constraint.Value.Length; ++attributeIndex)
                {
                    attributes.Add(constraint.Value[attributeIndex]);
                }
                yield return new KeyValuePair<string, IList<IAttribute>>(constraint.Key, attributes);
            }
        }

        /// <summary>
        /// If this table is a view, returns a list of tables on which this view builds. For a non-view table, returns an
        /// empty container.
        /// </summary>
        protected override ICollection<ITable> GetViewTargetsForExplicitImplementation()
        {
            SqLiteTable[] localViewTargets = this.viewTargets;
            if (localViewTargets == null)
            {
                List<SqLiteTable> dummy = this.ViewTargets; // fills cached array
                localViewTargets = this.viewTargets;
            }

            List<ITable> viewTargets = new List<ITable>(localViewTargets.Length);
            for (int index = 0; index < localViewTargets.Length; ++index)
            {
                viewTargets.Add(localViewTargets[index]);
            }
            return viewTargets;
        }

        /// <summary>
        /// Gets the tables and synonyms that relate to this table directly and are views based on the table or a synonym
        /// thereof. Note that synonyms are always returned as individual tables or in their unresolved form, whereas tables
        /// that are part of a view definition are always returned un-unresolved synonyms. If no dependents are found, an
        /// empty container is returned.
        /// </summary>
        protected override ICollection<ITable> GetDependentViewsAndSynonymsForExplicitImplementation()
        {
            SqLiteTable[] localDependentViewsAndSynonyms = this.dependentViewsAndSynonyms;
            if (localDependentViewsAndSynonyms == null)
            {
                List<SqLiteTable> dummy = this.DependentViewsAndSynonyms; // fills cached array
                localDependentViewsAndSynonyms = this.dependentViewsAndSynonyms;
            }

            List<ITable> dependentViewsAndSynonyms = new List<ITable>(localDependentViewsAndSynonyms.Length);
            for (int index = 0; index < localDependentViewsAndSynonyms.Length; ++index)
            {
                dependentViewsAndSynonyms.Add(localDependentViewsAndSynonyms[index]);
            }
            return dependentViewsAndSynonyms;
        }

        /// <summary>
        /// Synonyms are not supported by this implementation and therefore this method will always return null.
        /// </summary>
        /// <returns>Returns null.</returns>
        protected override ITable GetSynonymTargetForExplicitImplementation()
        {
            return null;
        }

        /// <summary>
        /// Gets the list of all indexes defined on this table sorted first by the number of attributes in the index, and
        /// then by the order of attributes within the index.
        /// </summary>
        protected override IEnumerable<IIndex> GetIndexesForExplicitImplementation()
        {
            SqLiteIndex[] localIndexes = this.indexes;
            if (localIndexes == null)
            {
                List<SqLiteIndex> dummy = this.Indexes; // fills cached array
                localIndexes = this.indexes;
            }

            List<IIndex> indexes = new List<IIndex>(localIndexes.Length);
            for (int index = 0; index < localIndexes.Length; ++index)
            {
                indexes.Add(localIndexes[index]);
            }
            return indexes;
        }

        /// <summary>
        /// Returns the pseudo attribute for row ids of tables that explicitly support row ids, or null for views and
        /// virtual tables.
        /// </summary>
        [DelegationMethodAttribute]
        protected override IAttribute GetRowIdPseudoAttributeForExplicitImplementation()
        {
            return GetRowIdPseudoAttribute();
        }

        #endregion
    }
}
