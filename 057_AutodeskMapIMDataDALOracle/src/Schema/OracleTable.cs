/*
 * Represents one Oracle table, view or synonym and loads its columns, primary key, unique
 * constraints, indexes, view definition, view targets, dependents, synonym target and temporary
 * flag from the data dictionary only when first asked. Each result is cached in a field until
 * Reset clears it, and schema loaders can prefill those caches through the internal Set methods. A
 * synonym forwards each question to its target table and maps the target's columns onto its own
 * column objects by name. Most DDL methods build an Oracle statement, call Reset and then execute
 * it, so the next read queries the dictionary again. A second constructor builds a virtual table
 * from a DataReader's result fields; it arrives with every cache filled and rejects DDL, Reset and
 * analysis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Oracle.Structure;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema {
	///<summary>	An oracle table.	</summary>
	public class OracleTable : CommonTable {
		#region Fields

		/// <summary>
		/// Bind parameter names shared by the dictionary queries below; the ":ownerName", ":name"
		/// and ":columnName" markers in the SQL must match these strings. parameterTableName is
		/// also used as the argument name in some ArgumentExceptions.
		/// </summary>
		private const string parameterOwnerName = "ownerName";
		private const string parameterTableName = "name";
		const string ParameterColumnName = "columnName";

		/// <summary>
		/// Spatial metadata views. ReadSpatialMetaData uses the user_ view when the connection user
		/// owns the table, and otherwise uses the all_ view with an owner filter added.
		/// </summary>
		const string AllSdoGeomMetadataTableName = "all_sdo_geom_metadata";
		const string UserSdoGeomMetadataTableName = "user_sdo_geom_metadata";

		/// <summary>
		/// Option text placed into the {0} slot of sqlAnalyzeTable. The second option is used only
		/// for a table named TB_JOB_VERSION, compared case-insensitively; every other table gets
		/// the first.
		/// </summary>
		const string AnalyzeOptionGenericTable = "cascade=>TRUE";
		const string AnalyzeOptionJobVersionTable = "cascade=>TRUE, estimate_percent=>null";

		/// <summary>
		/// Returns one row per column in column_id order, so the row count gives each attribute's
		/// zero-based position. BuildOracleAttribute reads the select list by index: 0 name, 1
		/// nullable flag, 2 type owner, 3 type, 4 char_length, 5 precision, 6 scale, 7 data_length,
		/// 8 default, 9 char_used.
		/// </summary>
		const string selectAttributes = "SELECT column_name, nullable, data_type_owner, data_type, char_length, data_precision, data_scale, data_length, data_default, char_used FROM all_tab_columns WHERE owner = :ownerName AND table_name = :name ORDER BY column_id";
		/// <summary>
		/// Ordered by constraint name and then column position. PrimaryKey relies on this order: it
		/// takes the columns of the first constraint and stops when the name changes.
		/// </summary>
		const string selectPrimaryKeys = "SELECT constraint_name, column_name FROM all_cons_columns c WHERE owner = :ownerName AND table_name = :name AND EXISTS (SELECT 1 FROM all_constraints a WHERE owner = c.owner AND table_name = c.table_name AND constraint_name = c.constraint_name AND constraint_type = 'P') ORDER BY constraint_name, position";
		/// <summary>
		/// Same shape and ordering as selectPrimaryKeys, but for 'U' constraints. Because of the
		/// ordering, the rows of each constraint arrive together and UniqueConstraints can group
		/// them in one pass.
		/// </summary>
		const string selectUniques = "SELECT constraint_name, column_name FROM all_cons_columns c WHERE owner = :ownerName AND table_name = :name AND EXISTS (SELECT 1 FROM all_constraints a WHERE owner = c.owner AND table_name = c.table_name AND constraint_name = c.constraint_name AND constraint_type = 'U') ORDER BY constraint_name, position";
		const string selectViewDefinition = "SELECT text FROM all_views WHERE owner = :ownerName AND view_name = :name";
		const string selectSynonymTarget = "SELECT table_owner, table_name FROM all_synonyms s WHERE owner = :ownerName AND synonym_name = :name";
		/// <summary>
		/// Returns the tables and views a view depends on, either directly or through a synonym
		/// that resolves to a table or view. References to PUBLIC.DUAL are excluded. ViewTargets
		/// runs this query only when the owner differs from the connection's schema.
		/// </summary>
		const string selectViewTargets = "SELECT referenced_owner, referenced_name "
			+ "FROM all_dependencies d "
			+ "WHERE owner = :ownerName AND name = :name AND NOT (d.referenced_owner = 'PUBLIC' AND d.referenced_name = 'DUAL') AND (d.referenced_type IN ('TABLE', 'VIEW') "
			+ "OR (d.referenced_type = 'SYNONYM' AND EXISTS (SELECT 1 FROM all_synonyms s "
			+ "INNER JOIN all_objects o ON (s.table_owner = o.owner AND s.table_name = o.object_name) WHERE d.referenced_owner = s.owner AND d.referenced_name = s.synonym_name "
			+ "AND o.object_type IN ('TABLE', 'VIEW'))))";
		/// <summary>
		/// DISTINCT removes repeated dependency rows, so each dependent view or synonym appears
		/// once in DependentViewsAndSynonyms.
		/// </summary>
		const string selectDependentViewsAndSynonyms = "SELECT DISTINCT owner, name FROM all_dependencies d WHERE referenced_owner = :ownerName AND referenced_name = :name AND type IN ('VIEW', 'SYNONYM')";
		/// <summary>
		/// Returns a row only for a global temporary table; IsTemporary treats any row as true.
		/// </summary>
		const string selectIsTemporary = "SELECT 1 FROM all_tables WHERE owner = :ownerName AND table_name = :name AND TEMPORARY = 'Y'";
		/// <summary>
		/// Only the analyze option is formatted into the text; the owner and name are bound as
		/// parameters.
		/// </summary>
		const string sqlAnalyzeTable = "begin dbms_stats.gather_table_stats(:ownerName, :name, {0}); end;";

		/// <summary>
		/// {0} is a metadata view name and {1} is an owner filter, either empty or built from
		/// SqlSelectSpatialMetadataOwnerWhere. Only the table name is bound.
		/// </summary>
		const string SqlSelectSpatialMetadata = "SELECT column_name, srid FROM {0} WHERE table_name = :name{1}";
		/// <summary>
		/// table(m.diminfo) turns the dimension array into one row per dimension. ReadDiminfo reads
		/// the select list as tolerance, lower bound, upper bound, in that order.
		/// </summary>
		const string SqlSelectSpatialMetadataDiminfo = "SELECT sdo_tolerance, sdo_lb, sdo_ub FROM {0} m, table(m.diminfo) d WHERE table_name = :name AND column_name = :columnName{1}";
		/// <summary>
		/// The owner is placed in as a literal; ReadSpatialMetaData doubles any single quotes in it
		/// first.
		/// </summary>
		const string SqlSelectSpatialMetadataOwnerWhere = " AND owner = '{0}'";
		/// <summary>
		/// Only NORMAL and BITMAP index types are read. Rows are ordered by index name and column
		/// position, so Indexes can group the rows of each index in one pass.
		/// </summary>
		const string selectIndexes = "SELECT index_name, uniqueness, column_name FROM all_indexes INNER JOIN all_ind_columns USING (table_owner, table_name, index_name) WHERE index_type IN ('NORMAL', 'BITMAP') AND table_owner = :ownerName AND table_name = :name ORDER BY index_name, column_position";

		/// <summary>
		/// Identity of the table. Both fields are fixed at construction, and every dictionary query
		/// binds them.
		/// </summary>
		readonly string schemaName;
		readonly string name;
		/// <summary>
		/// Lazy caches: null means not yet loaded, and an empty array means loaded with nothing
		/// found. Reset returns the caches to null.
		/// </summary>
		OracleAttribute[] attributes;
		string primaryKeyName;
		OracleAttribute[] primaryKey;
		KeyValuePair<string, OracleAttribute[]>[] uniqueConstraints;
		/// <summary>
		/// viewDefinition and synonymTarget can legitimately be null after loading, so separate
		/// flags record whether they were loaded. isTemporary uses a nullable bool for the same
		/// purpose.
		/// </summary>
		bool viewDefinitionSet;
		string viewDefinition;
		OracleTable[] viewTargets;
		OracleTable[] dependentViewsAndSynonyms;
		bool synonymTargetSet;
		bool? isTemporary;
		/// <summary>
		/// Set by the reader constructor, by a successful Drop or by SetIsVirtual. When set, DDL,
		/// Analyze, Reset and ReadSpatialMetaData throw InvalidOperationException.
		/// </summary>
		bool isVirtual;
		OracleTable synonymTarget;
		OracleIndex[] indexes;
		#endregion

		///<summary>	Initialize the instance. Internal constructor: tables are obtained via schema info functions.	</summary>
		///<param name="connection">	The connection.	</param>
		///<param name="schemaName">	Name of the schema.	</param>
		///<param name="name">      	The name.	</param>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
		internal OracleTable(Connection connection, string schemaName, string name) : base(connection) {
			if (schemaName == null) {
				new ArgumentNullException("schemaName");
			}
			if (name == null) {
				throw new ArgumentNullException(parameterTableName);
			}
			// All caches start null, so the first read of each property queries the dictionary for
			// this owner and name.
			this.schemaName = schemaName;
			this.name = name;
		}

		///<summary>	Initializes the instance. Internal constructor: tables are obtained via schema info and structure functions.	</summary>
		///<param name="connection">	The connection.	</param>
		///<param name="schemaName">	Name of the schema.	</param>
		///<param name="reader">    	The reader.	</param>
		internal OracleTable(Connection connection, string schemaName, DataReader reader) : base(connection) {
			if (schemaName == null) {
				throw new ArgumentNullException("schemaName");
			}
			if (reader == null) {
				throw new ArgumentNullException("reader");
			}
			this.schemaName = schemaName;
			// A virtual table is named by the command text of the reader, so Name holds SQL rather
			// than a dictionary object name.
			name = reader.Command.CommandText;
			isVirtual = true;
			// One attribute is created per result field, with the field index as its position.
			DataReader.FieldInformation[] fields = reader.GetFieldInformation();
			attributes = new OracleAttribute[fields.Length];
			for (int attributePosition = 0; attributePosition < fields.Length; attributePosition++) {
				DataReader.FieldInformation fieldInformation = fields[attributePosition];
				string attributeTypeName = fieldInformation.TypeName;
				// When the provider gives no type name, one is derived from the .NET type. For
				// example, a long or decimal field becomes NUMBER, a byte[] field becomes BLOB,
				// and any type not listed below falls back to VARCHAR2.
				if (string.IsNullOrEmpty(attributeTypeName)) {
					// figure out a typename from the datatype
					if (typeof(string).Equals(fieldInformation.DotNetType)) {
						attributeTypeName = "VARCHAR2";
					} else if (typeof(int).Equals(fieldInformation.DotNetType) || typeof(long).Equals(fieldInformation.DotNetType) || typeof(double).Equals(fieldInformation.DotNetType) || typeof(decimal).Equals(fieldInformation.DotNetType)) {
						attributeTypeName = "NUMBER";
					} else if (typeof(Graphic.DatabaseValues).IsAssignableFrom(fieldInformation.DotNetType)) {
						attributeTypeName = "MDSYS.SDO_GEOMETRY";
					} else if (typeof(byte[]).Equals(fieldInformation.DotNetType)) {
						attributeTypeName = "BLOB";
					} else if (typeof(DateTime).Equals(fieldInformation.DotNetType)) {
						attributeTypeName = "DATETIME";
					} else {
						attributeTypeName = "VARCHAR2";
					}
				}
				// fieldInformation.Size is passed both as the length and as the final size
				// argument, and no default value is given.
				OracleAttribute attribute = new OracleAttribute(this, attributePosition, fieldInformation.Name, fieldInformation.Nullable, attributeTypeName, fieldInformation.Size, fieldInformation.SizeUnit, fieldInformation.Precision, fieldInformation.Scale, fieldInformation.Size, null);
				// A result set carries no spatial metadata, so both spatial properties are set to
				// null.
				attribute.CoordinateSystemDetails = null;
				attribute.Diminfo = null;
				attributes[attributePosition] = attribute;
			}
			// Each cache is filled with an empty result, so no property ever queries the
			// dictionary with SQL text as the table name. Reset refuses virtual tables, so these
			// values stay in place.
			primaryKey = new OracleAttribute[0];
			uniqueConstraints = new KeyValuePair<string, OracleAttribute[]>[0];
			viewDefinitionSet = true;
			viewTargets = new OracleTable[0];
			synonymTargetSet = true;
			isTemporary = false;
			indexes = new OracleIndex[0];
		}

		#region CommonTable implementation

		public override string Owner {
			get {
				return schemaName;
			}
		}

		public override string Name {
			get {
				return name;
			}
		}

		#region Attributes

		public List<OracleAttribute> Attributes {
			get {
				// The field is read once into a local, so the null check and the copy both use the
				// same array. A new list is returned each time, so callers cannot change the
				// cache.
				OracleAttribute[] myAttributes = attributes;
				if (myAttributes != null) {
					return new List<OracleAttribute>(myAttributes);
				}
				List<OracleAttribute> fakedAttributeList = new List<OracleAttribute>();
				// A synonym has no columns of its own in all_tab_columns. It copies the target's
				// columns, bound to this object and numbered 0, 1, 2 in the target's order.
				if (IsSynonym) {
					foreach (OracleAttribute targetAttribute in SynonymTarget.Attributes) {
						fakedAttributeList.Add(new OracleAttribute(this, fakedAttributeList.Count, targetAttribute));
					}
				} else {
					using (Command command = new Command(selectAttributes, Connection)) {
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
						using (DataReader reader = command.ExecuteReader()) //NOSONAR
						{
							while (reader.Read()) {
								// The position is the running count, which matches the column_id
								// order of the query.
								fakedAttributeList.Add(BuildOracleAttribute(fakedAttributeList.Count, reader));
							}
						}
					}
				}
				// The loaded columns are cached; SetSpatialMetaData later sets spatial details on
				// these same objects.
				attributes = fakedAttributeList.ToArray();
				return fakedAttributeList;
			}
		}

		/// <summary>
		/// Lets schema loaders fill the column cache in bulk. Passing null makes the next read
		/// query the dictionary again.
		/// </summary>
		internal void SetAttributes(OracleAttribute[] value) {
			attributes = value;
		}

		#endregion

		#region GetAttribute

		[DelegationMethod]
		public OracleAttribute GetAttribute(string name) //NOSONAR
		{
			OracleAttribute attribute;
			// A missing column is reported with a FieldNotFoundException naming both the table and
			// the requested column.
			if (!TryGetAttribute(name, out attribute)) {
				throw new FieldNotFoundException(Name, name, Connection);
			}
			return attribute;
		}

		public bool TryGetAttribute(string name, out OracleAttribute attribute) {
			OracleAttribute[] myAttributes = attributes;
			// If nothing is loaded yet, reading Attributes loads and caches the columns, and the
			// field is then read again to get the cached array.
			if (attributes == null) {
				List<OracleAttribute> attributeList = Attributes;
				myAttributes = attributes;
			}
			for (int attributeIndex = 0; attributeIndex < myAttributes.Length; attributeIndex++) {
				// The match is ordinal and ignores case, and the first match wins; for example
				// "geom" finds a column named GEOM. The search is a linear scan of the cached
				// array.
				if (string.Equals(myAttributes[attributeIndex].Name, name, StringComparison.OrdinalIgnoreCase)) {
					attribute = myAttributes[attributeIndex];
					return true;
				}
			}
			attribute = null;
			return false;
		}

		#endregion

		#region PrimaryKey and UniqueConstraints

		public override String PrimaryKeyName {
			get {
				// primaryKeyName is only set as a side effect of loading PrimaryKey, so that load
				// is forced first. A table with no primary key returns null.
				if (primaryKey == null) {
					List<OracleAttribute> foo = PrimaryKey;
				}
				return primaryKeyName;
			}
		}

		public List<OracleAttribute> PrimaryKey {
			get {
				OracleAttribute[] myPrimaryKey = primaryKey;
				if (myPrimaryKey != null) {
					// A cached empty array means the table has no primary key, and that case is
					// reported as null rather than as an empty list.
					return (myPrimaryKey.Length == 0) ? null : new List<OracleAttribute>(myPrimaryKey);
				}
				// The map is built from Attributes, which may load the columns first. Lookups are
				// ordinal, so dictionary column names must match attribute names exactly.
				Dictionary<string, OracleAttribute> attributeMap = BuildAttributeMap();
				string foundPkName = null;
				List<OracleAttribute> foundPrimaryKey = null;
				// For a synonym, the target's constraint name is reused and each target key column
				// is replaced by this synonym's column of the same name. Names missing from the
				// map are dropped.
				if (IsSynonym) {
					if (SynonymTarget.PrimaryKey != null) {
						foundPkName = SynonymTarget.PrimaryKeyName;
						foundPrimaryKey = new List<OracleAttribute>();
						foreach (OracleAttribute pk in SynonymTarget.PrimaryKey) {
							OracleAttribute attribute;
							if (attributeMap.TryGetValue(pk.Name, out attribute)) {
								foundPrimaryKey.Add(attribute);
							}
						}
					}
				} else {
					using (Command command = new Command(selectPrimaryKeys, Connection)) {
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
						using (DataReader reader = command.ExecuteReader()) //NOSONAR
						{
							while (reader.Read()) {
								string pkName = reader.GetString(0);
								string columnName = reader.GetString(1);
								// The first row fixes the constraint name. A row from a different
								// constraint ends the loop; Oracle allows one primary key per
								// table, so normally only one name appears.
								if (foundPrimaryKey == null) {
									foundPkName = pkName;
									foundPrimaryKey = new List<OracleAttribute>();
								} else if (!string.Equals(pkName, foundPkName, StringComparison.Ordinal)) {
									break;
								}
								OracleAttribute attribute;
								// A key column that has no matching attribute is skipped rather
								// than failing.
								if (attributeMap.TryGetValue(columnName, out attribute)) {
									foundPrimaryKey.Add(attribute);
								}
							}
						}
					}
				}
				// Both the name and the column array are cached together. A null result is stored
				// as an empty array so the table counts as loaded.
				primaryKeyName = foundPkName;
				primaryKey = (foundPrimaryKey == null) ? new OracleAttribute[0] : foundPrimaryKey.ToArray();
				return foundPrimaryKey;
			}
		}

		/// <summary>
		/// This is an iterator, so nothing is loaded when the property is read; loading happens on
		/// the first MoveNext. GetUniqueConstraintsForExplicitImplementation relies on this.
		/// </summary>
		public IEnumerable<KeyValuePair<string, List<OracleAttribute>>> UniqueConstraints {
			get {
				KeyValuePair<string, OracleAttribute[]>[] myUniqueConstraints = uniqueConstraints;
				if (myUniqueConstraints == null) {
					Dictionary<string, OracleAttribute> attributeMap = BuildAttributeMap();
					List<KeyValuePair<string, OracleAttribute[]>> unis = new List<KeyValuePair<string, OracleAttribute[]>>();
					if (IsSynonym) {
						// For a synonym, each target constraint keeps its name and is given this
						// synonym's columns of the same names.
						foreach (KeyValuePair<string, List<OracleAttribute>> entry in SynonymTarget.UniqueConstraints) {
							List<OracleAttribute> keyList = new List<OracleAttribute>();
							foreach (OracleAttribute attribute in entry.Value) {
								if (attributeMap.TryGetValue(attribute.Name, out OracleAttribute newAttribute)) {
									keyList.Add(newAttribute);
								}
							}
							unis.Add(new KeyValuePair<string, OracleAttribute[]>(entry.Key, keyList.ToArray()));
						}
					} else {
						using (Command command = new Command(selectUniques, Connection)) {
							command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
							command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
							using (DataReader reader = command.ExecuteReader()) //NOSONAR
							{
								string exprName = null;
								List<OracleAttribute> uniqueAttributes = null;
								while (reader.Read()) {
									string cons = reader.GetString(0);
									string col = reader.GetString(1);

									// Rows are grouped by constraint name, and a new name flushes
									// the previous group. For example, rows (UK_A,X), (UK_A,Y),
									// (UK_B,Z) give UK_A→[X,Y] and UK_B→[Z].
									if (uniqueAttributes == null) {
										exprName = cons;
										uniqueAttributes = new List<OracleAttribute>();
									} else if (!string.Equals(cons, exprName, StringComparison.Ordinal)) {
										unis.Add(new KeyValuePair<string, OracleAttribute[]>(exprName, uniqueAttributes.ToArray()));
										uniqueAttributes = new List<OracleAttribute>();
										exprName = cons;
									}
									OracleAttribute attribute;
									if (attributeMap.TryGetValue(col, out attribute)) {
										uniqueAttributes.Add(attribute);
									}
								}
								// The last group is never followed by a name change, so it is
								// added after the loop. A table with no rows adds nothing.
								if (uniqueAttributes != null) {
									unis.Add(new KeyValuePair<string, OracleAttribute[]>(exprName, uniqueAttributes.ToArray()));
								}
							}
						}
					}
					// Constraints are sorted by their column positions using
					// CompareAttributeLists, so the order depends on the columns and not on the
					// constraint names.
					unis.Sort((x, y) => CompareAttributeLists(x.Value, y.Value));
					myUniqueConstraints = unis.ToArray();
					uniqueConstraints = myUniqueConstraints;
				}
				for (int i = 0; i < myUniqueConstraints.Length; i++) {
					KeyValuePair<string, OracleAttribute[]> entry = myUniqueConstraints[i];
					// Each yield gives a fresh list, so callers cannot change the cached arrays.
					yield return new KeyValuePair<string, List<OracleAttribute>>(entry.Key, new List<OracleAttribute>(entry.Value));
				}
			}
		}

		#endregion

		public override String ViewDefinition {
			get {
				// A synonym always asks its target and keeps nothing in its own view fields.
				if (IsSynonym) {
					return SynonymTarget.ViewDefinition;
				}
				if (!viewDefinitionSet) {
					using (Command command = new Command(selectViewDefinition, Connection)) {
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
						using (DataReader reader = command.ExecuteReader()) //NOSONAR
						{
							// A view has a single row. If no row comes back, viewDefinition stays
							// null, which the rest of the class treats as not being a view.
							while (reader.Read()) {
								string definition = reader.GetString(0);
								viewDefinition = definition;
							}
						}
					}
					// The flag is set even when the result is null, so a plain table is not
					// queried again.
					viewDefinitionSet = true;
				}
				return viewDefinition;
			}
		}

		/// <summary>
		/// Lets loaders supply the view text, or null for a non-view, without querying.
		/// </summary>
		internal void SetViewDefinition(string value) {
			viewDefinition = value;
			viewDefinitionSet = true;
		}

		public List<OracleTable> ViewTargets {
			get {
				OracleTable[] myViewTargets = viewTargets;
				if (myViewTargets != null) {
					return new List<OracleTable>(myViewTargets);
				}
				List<OracleTable> targets = new List<OracleTable>();
				// Only objects with a view definition have targets; a plain table caches and
				// returns an empty list.
				if (ViewDefinition != null) {
					if (IsSynonym) {
						targets.AddRange(SynonymTarget.ViewTargets);
					} else {
						OracleSchemaInfo schemaInfo = (OracleSchemaInfo)Connection.GetSchemaInfo();
						// For objects in the connection's own schema, targets come from the schema
						// info's map of view name to (owner, name) pairs instead of a query per
						// view. A view missing from that map ends up with no targets.
						if (schemaInfo.SchemaName.Equals(schemaName, StringComparison.Ordinal)) {
							Autodesk.Map.IM.Collections.Generic.MultiHashMap<string, KeyValuePair<string, string>, List<KeyValuePair<string, string>>> entries = schemaInfo.GetAllViewTargetNames();
							if (entries.TryGetValue(Name, out ICollection<KeyValuePair<string, string>> names)) {
								foreach (KeyValuePair<string, string> targetName in names) {
									OracleTable foundTable = null;
									// A target in the connection schema reuses the schema info's
									// table object when one is found. Otherwise a standalone
									// OracleTable is created, whose own caches load when they are
									// first read.
									if (string.Equals(targetName.Key, schemaInfo.SchemaName, StringComparison.Ordinal)) {
										schemaInfo.TryGetTable(targetName.Value, out foundTable);
									}
									if (foundTable == null) {
										foundTable = new OracleTable(Connection, targetName.Key, targetName.Value);
									}
									targets.Add(foundTable);
								}
							}
						} else {
							using (Command command = new Command(selectViewTargets, Connection)) {
								command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
								command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
								using (DataReader reader = command.ExecuteReader()) //NOSONAR
								{
									while (reader.Read()) {
										// Each target row is resolved the same way as in the
										// cached-map branch above: the schema info's table is
										// reused when possible.
										string targetSchemaName = reader.GetString(0);
										string targetName = reader.GetString(1);
										OracleSchemaInfo targetSchemaInfo = (OracleSchemaInfo)Connection.GetSchemaInfo();
										OracleTable foundTable = null;
										if (string.Equals(targetSchemaName, targetSchemaInfo.SchemaName, StringComparison.Ordinal)) {
											targetSchemaInfo.TryGetTable(targetName, out foundTable);
										}
										if (foundTable == null) {
											foundTable = new OracleTable(Connection, targetSchemaName, targetName);
										}
										targets.Add(foundTable);
									}
								}
							}
						}
					}
				}
				viewTargets = targets.ToArray();
				return targets;
			}
		}

		public List<OracleTable> DependentViewsAndSynonyms {
			get {
				OracleTable[] myDependentViewsAndSynonyms = dependentViewsAndSynonyms;
				if (myDependentViewsAndSynonyms != null) {
					return new List<OracleTable>(myDependentViewsAndSynonyms);
				}
				List<OracleTable> dependents = new List<OracleTable>();
				if (IsSynonym) {
					// A synonym reports its target's dependents, minus the synonym itself, which
					// also depends on the target. The match uses Name and Owner with ordinal
					// equality.
					dependents.AddRange(SynonymTarget.DependentViewsAndSynonyms.Where(x => !x.Name.Equals(Name) || !x.Owner.Equals(Owner)));
				} else {
					using (Command command = new Command(selectDependentViewsAndSynonyms, Connection)) {
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
						using (DataReader reader = command.ExecuteReader()) //NOSONAR
						{
							// The same owner and name resolution as in ViewTargets is used, so
							// dependents in the connection schema share the schema info's objects.
							while (reader.Read()) {
								string targetSchemaName = reader.GetString(0);
								string targetName = reader.GetString(1);
								OracleSchemaInfo targetSchemaInfo = (OracleSchemaInfo)Connection.GetSchemaInfo();
								OracleTable foundTable = null;
								if (string.Equals(targetSchemaName, targetSchemaInfo.SchemaName, StringComparison.Ordinal)) {
									targetSchemaInfo.TryGetTable(targetName, out foundTable);
								}
								if (foundTable == null) {
									foundTable = new OracleTable(Connection, targetSchemaName, targetName);
								}
								dependents.Add(foundTable);
							}
						}
					}
				}
				dependentViewsAndSynonyms = dependents.ToArray();
				return dependents;
			}
		}

		public OracleTable SynonymTarget {
			get {
				// If no synonym row exists, null is cached as the target; the last row read wins.
				if (!synonymTargetSet) {
					using (Command command = new Command(selectSynonymTarget, Connection)) {
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
						using (DataReader reader = command.ExecuteReader()) //NOSONAR
						{
							while (reader.Read()) {
								string targetSchemaName = reader.GetString(0);
								string targetName = reader.GetString(1);
								OracleSchemaInfo targetSchemaInfo = (OracleSchemaInfo)Connection.GetSchemaInfo();
								OracleTable foundTable = null;
								if (string.Equals(targetSchemaName, targetSchemaInfo.SchemaName, StringComparison.Ordinal)) {
									targetSchemaInfo.TryGetTable(targetName, out foundTable);
								}
								if (foundTable == null) {
									foundTable = new OracleTable(Connection, targetSchemaName, targetName);
								}
								// The target is resolved through the schema info when it lives in
								// the connection schema, and is otherwise created as a standalone
								// table.
								synonymTarget = foundTable;
							}
						}
					}
					synonymTargetSet = true;
				}
				return synonymTarget;
			}

			// Lets loaders set the target, including null, and marks it as loaded so no query
			// runs.
			internal set {
				synonymTarget = value;
				synonymTargetSet = true;
			}
		}

		public override bool IsTemporary {
			get {
				if (!isTemporary.HasValue) {
					if (IsSynonym) {
						// A synonym copies its target's flag, which may query the target.
						isTemporary = SynonymTarget.IsTemporary;
					} else {
						using (Command command = new Command(selectIsTemporary, Connection)) {
							command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
							command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
							using (DataReader reader = command.ExecuteReader()) //NOSONAR
							{
								// Any row marks the table as temporary.
								while (reader.Read()) {
									isTemporary = true;
								}
							}
						}
					}
					// No row, or a synonym target that returned false, leaves or makes the value
					// false. The result is cached, and Reset does not clear it.
					if (!isTemporary.HasValue) {
						isTemporary = false;
					}
				}
				return (bool)isTemporary;
			}
		}

		/// <summary>
		/// Loaders can set the flag directly; this skips the query on first read.
		/// </summary>
		internal void SetIsTemporary(bool value) {
			isTemporary = value;
		}

		public override bool IsVirtual {
			get {
				return isVirtual;
			}
		}

		internal void SetIsVirtual(bool value) {
			isVirtual = value;
		}

		#region Analyze

		/// <summary>
		/// Gathers optimizer statistics through dbms_stats for this owner and name. Virtual tables
		/// are rejected.
		/// </summary>
		public override void Analyze() {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			using (Command command = Connection.CreateCommand()) {
				string analyzeOption;
				if (String.Equals(Name, "TB_JOB_VERSION", StringComparison.OrdinalIgnoreCase)) {
					analyzeOption = AnalyzeOptionJobVersionTable;
				} else {
					analyzeOption = AnalyzeOptionGenericTable;
				}

#pragma warning disable CA1863
				// Only the chosen constant option string is formatted into the block; the owner
				// and name stay bound parameters.
				command.CommandText = string.Format(CultureInfo.InvariantCulture, sqlAnalyzeTable, analyzeOption);
#pragma warning restore CA1863
				command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
				command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
				command.ExecuteNonQuery();
			}
		}

		#endregion

		#region Indexes

		/// <summary>
		/// Follows the same cache pattern as UniqueConstraints: a null field means not loaded, and
		/// a fresh list is returned on each read.
		/// </summary>
		public List<OracleIndex> Indexes {
			get {
				OracleIndex[] myIndexes = indexes;
				if (myIndexes != null) {
					return new List<OracleIndex>(myIndexes);
				}
				Dictionary<string, OracleAttribute> attributeMap = BuildAttributeMap();
				List<OracleIndex> foundIndexes = new List<OracleIndex>();
				if (IsSynonym) {
					// For a synonym, each target index keeps its name and uniqueness and is given
					// this synonym's columns of the same names.
					foreach (OracleIndex index in SynonymTarget.Indexes) {
						List<OracleAttribute> newAttributes = new List<OracleAttribute>();
						foreach (OracleAttribute attribute in index.Attributes) {
							if (attributeMap.TryGetValue(attribute.Name, out OracleAttribute newAttribute)) {
								newAttributes.Add(newAttribute);
							}
						}
						foundIndexes.Add(new OracleIndex(this, index.Name, newAttributes.ToArray(), index.Unique));
					}
				} else {
					using (Command command = new Command(selectIndexes, Connection)) {
						command.Parameters.Add(new DataParameter(parameterOwnerName, DbDataType.String, Owner, ParameterDirection.Input));
						command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
						using (DataReader reader = command.ExecuteReader()) //NOSONAR
						{
							string indexName = null;
							List<OracleAttribute> indexAttributes = null;
							bool unique = false;
							while (reader.Read()) {
								string xIndexName = reader.GetString(0);
								// Uniqueness is true only for the exact text "UNIQUE"; any other
								// value means non-unique.
								bool xUnique = String.Equals("UNIQUE", reader.GetString(1), StringComparison.Ordinal);
								string columnName = reader.GetString(2);

								// Rows are grouped by index name the same way as unique
								// constraints, and uniqueness is taken from the first row of each
								// index.
								if (indexAttributes == null) {
									indexName = xIndexName;
									indexAttributes = new List<OracleAttribute>();
									unique = xUnique;
								} else if (!string.Equals(xIndexName, indexName, StringComparison.Ordinal)) {
									foundIndexes.Add(new OracleIndex(this, indexName, indexAttributes.ToArray(), unique));
									indexAttributes = new List<OracleAttribute>();
									indexName = xIndexName;
									unique = xUnique;
								}
								if (attributeMap.TryGetValue(columnName, out OracleAttribute attribute)) {
									indexAttributes.Add(attribute);
								}
							}
							// The last index is added after the loop; a table without indexes adds
							// nothing.
							if (indexAttributes != null) {
								foundIndexes.Add(new OracleIndex(this, indexName, indexAttributes.ToArray(), unique));
							}
						}
					}
				}
				// Indexes are sorted by their column positions, giving an order independent of
				// index names.
				foundIndexes.Sort((x, y) => CompareAttributeLists(x.Attributes, y.Attributes));
				indexes = foundIndexes.ToArray();
				return foundIndexes;
			}
		}

		#endregion

		#region Drop

		/// <summary>
		/// Builds a drop statement for the kind of object. For example, with force set, a table T
		/// owned by S becomes "drop table S.T cascade constraints", and a synonym gets " force"
		/// instead.
		/// </summary>
		public override void Drop(bool force) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			StringBuilder commandText = new StringBuilder();
			if (IsView) {
				commandText.Append("drop view ");
				AppendFullName(commandText);
				if (force) {
					commandText.Append(" cascade constraints");
				}
			} else if (IsSynonym) {
				commandText.Append("drop synonym ");
				AppendFullName(commandText);
				if (force) {
					commandText.Append(" force");
				}
			} else {
				commandText.Append("drop table ");
				AppendFullName(commandText);
				if (force) {
					commandText.Append(" cascade constraints");
				}
			}
			using (Command command = new Command(commandText.ToString(), Connection)) {
				command.ExecuteNonQuery();
				// isVirtual is set only after the statement succeeds, so a dropped object then
				// rejects further DDL and Reset. If the drop throws, the object is left unchanged.
				isVirtual = true;
			}
		}

		#endregion

		#region AddAttributes

		/// <summary>
		/// The typed overload checks its arguments, copies them into an IAttribute list and hands
		/// them to the general overload.
		/// </summary>
		public void AddAttributes(ICollection<OracleAttribute> attributes) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			List<IAttribute> baseAttributes = new List<IAttribute>(attributes.Count);
			foreach (OracleAttribute attribute in attributes) {
				baseAttributes.Add(attribute);
			}
			AddAttributes(baseAttributes);
		}

		/// <summary>
		/// Produces "alter table OWNER.NAME add (def1, def2)", with each column definition written
		/// by OracleSqlBuilder. An empty collection or a null entry is rejected before anything
		/// runs.
		/// </summary>
		public override void AddAttributes(ICollection<IAttribute> attributes) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			if (attributes.Count == 0) {
				throw new ArgumentOutOfRangeException("attributes");
			}
			OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(Connection);
			StringBuilder commandText = new StringBuilder();
			commandText.Append("alter table ");
			AppendFullName(commandText);
			commandText.Append(" add (");
			foreach (IAttribute attribute in attributes) {
				if (attribute == null) {
					throw new ArgumentOutOfRangeException("attributes");
				}
				sqlBuilder.AppendColumnRepresentation(commandText, attribute);
				commandText.Append(", ");
			}
			// Removes the last ", " separator before the closing parenthesis; at least one column
			// is guaranteed by the count check.
			commandText.Length -= 2;
			commandText.Append(')');
			using (Command command = new Command(commandText.ToString(), Connection)) {
				// Reset runs before the statement, so the cached columns and other metadata are
				// cleared even if the statement then fails.
				Reset();
				command.ExecuteNonQuery();
			}
		}

		#endregion

		#region ChangePrimaryKey

		[DelegationMethod]
		public void ChangePrimaryKey(string primaryKeyName, IList<OracleAttribute> primaryKey) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			List<IAttribute> basePrimaryKey = null;
			if (primaryKey != null) {
				basePrimaryKey = new List<IAttribute>(primaryKey.Count);
				foreach (OracleAttribute attribute in primaryKey) {
					basePrimaryKey.Add(attribute);
				}
			}
			ChangePrimaryKey(primaryKeyName, basePrimaryKey);
		}

		public override void ChangePrimaryKey(String primaryKeyName, IList<IAttribute> primaryKey) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			List<string> sqlStatments = new List<string>();
			// Reading PrimaryKeyName may load the key. An existing primary key is always dropped
			// first, as its own statement.
			if (PrimaryKeyName != null) {
				StringBuilder commandText = new StringBuilder();
				commandText.Append("alter table ");
				AppendFullName(commandText);
				commandText.Append(" drop primary key");
				sqlStatments.Add(commandText.ToString());
			}
			// A null or empty key list leaves only the drop statement, which removes the key.
			if (primaryKey != null && primaryKey.Count != 0) {
				StringBuilder commandText = new StringBuilder();
				commandText.Append("alter table ");
				AppendFullName(commandText);
				commandText.Append(" add");
				// When no name is given, the constraint clause is left out and Oracle chooses the
				// name.
				if (!string.IsNullOrEmpty(primaryKeyName)) {
					commandText.Append(" constraint ");
					commandText.Append(primaryKeyName);
				}
				commandText.Append(" primary key ");
				OracleSqlBuilder.AppendAttributeNameList(commandText, primaryKey);

				// maybe we should set a tablespace
				// (if this happens before the table has been converted to a flat table, the table may end up
				// in the wrong tablespace and / or the table and index extents are allocated on the AUTOALLOCATE tablespace).
				string indexTablespace = Connection.ReadDocumentSettings().OracleDatabaseSettings.IndexTablespace;
				if (!string.IsNullOrEmpty(indexTablespace)) {
					commandText.Append(" using index tablespace ");
					commandText.Append(indexTablespace);
				}
				sqlStatments.Add(commandText.ToString());
			}
			// Statements run one by one in list order, drop before add, and no transaction is
			// opened here. If the add fails, the drop has already been executed.
			if (sqlStatments.Count != 0) {
				Reset();
				for (int statementIndex = 0; statementIndex < sqlStatments.Count; statementIndex++) { //NOSONAR
					using (Command command = new Command(sqlStatments[statementIndex], Connection)) {
						command.ExecuteNonQuery();
					}
				}
			}
		}

		#endregion

		#region DropUniqueConstraint

		/// <summary>
		/// Drops a constraint by name; a null or empty name is rejected. The exception argument
		/// name comes from parameterTableName, which matches this parameter's name.
		/// </summary>
		public override void DropUniqueConstraint(string name) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (name == null) {
				throw new ArgumentNullException(parameterTableName);
			}
			if (name.Length == 0) {
				throw new ArgumentOutOfRangeException(parameterTableName);
			}
			StringBuilder commandText = new StringBuilder();
			commandText.Append("alter table ");
			AppendFullName(commandText);
			commandText.Append(" drop constraint ");
			commandText.Append(name);
			using (Command command = new Command(commandText.ToString(), Connection)) {
				Reset();
				command.ExecuteNonQuery();
			}
		}

		#endregion

		#region AddUniqueConstraint

		[DelegationMethod]
		public void AddUniqueConstraint(string constraintName, IList<OracleAttribute> attributes) {
			// The typed overload checks that the list is non-null and non-empty, then converts it
			// and delegates.
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			if (attributes.Count == 0) {
				throw new ArgumentOutOfRangeException("attributes");
			}
			List<IAttribute> baseAttributes = new List<IAttribute>(attributes.Count);
			foreach (OracleAttribute attribute in attributes) {
				baseAttributes.Add(attribute);
			}
			AddUniqueConstraint(constraintName, baseAttributes);
		}

		/// <summary>
		/// The constraint name is optional. The column list is written by
		/// OracleSqlBuilder.AppendAttributeNameList, and an index tablespace is added when
		/// configured.
		/// </summary>
		public override void AddUniqueConstraint(string constraintName, IList<IAttribute> attributes) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			StringBuilder commandText = new StringBuilder();
			commandText.Append("alter table ");
			AppendFullName(commandText);

			commandText.Append(" add");
			if (!string.IsNullOrEmpty(constraintName)) {
				commandText.Append(" constraint ");
				commandText.Append(constraintName);
			}
			commandText.Append(" unique ");
			OracleSqlBuilder.AppendAttributeNameList(commandText, attributes); //NOSONAR

			// maybe we should set a tablespace
			// (if this happens before the table has been converted to a flat table, the table may end up
			// in the wrong tablespace and / or the table and index extents are allocated on the AUTOALLOCATE tablespace).
			string indexTablespace = Connection.ReadDocumentSettings().OracleDatabaseSettings.IndexTablespace;
			if (!string.IsNullOrEmpty(indexTablespace)) {
				commandText.Append(" using index tablespace ");
				commandText.Append(indexTablespace);
			}
			using (Command command = new Command(commandText.ToString(), Connection)) {
				Reset();
				command.ExecuteNonQuery();
			}
		}

		#endregion

		#region AddIndex

		[DelegationMethod]
		public void AddIndex(string indexName, bool unique, IList<OracleAttribute> attributes) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (indexName == null) {
				throw new ArgumentNullException("indexName");
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			if (attributes.Count == 0) {
				throw new ArgumentOutOfRangeException("attributes");
			}
			List<IAttribute> baseAttributes = new List<IAttribute>(attributes.Count);
			foreach (OracleAttribute attribute in attributes) {
				baseAttributes.Add(attribute);
			}
			AddIndex(indexName, unique, baseAttributes);
		}

		/// <summary>
		/// Produces "create [unique] index NAME on OWNER.TABLE (cols)". The index name is required
		/// and is placed into the statement unquoted.
		/// </summary>
		public override void AddIndex(string indexName, bool unique, IEnumerable<IAttribute> attributes) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (indexName == null) {
				throw new ArgumentNullException("indexName");
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			// Count() may enumerate the sequence, and AppendAttributeNameList then enumerates it
			// again.
			if (attributes.Count() == 0) {
				throw new ArgumentOutOfRangeException("attributes");
			}
			StringBuilder commandText = new StringBuilder();
			commandText.Append("create");
			if (unique) {
				commandText.Append(" unique");
			}
			commandText.Append(" index ");
			commandText.Append(indexName);
			commandText.Append(" on ");
			AppendFullName(commandText);
			commandText.Append(' ');
			OracleSqlBuilder.AppendAttributeNameList(commandText, attributes); //NOSONAR

			// maybe we should set a tablespace
			// (if this happens before the table has been converted to a flat table, the table may end up
			// in the wrong tablespace and / or the table and index extents are allocated on the AUTOALLOCATE tablespace).
			string indexTablespace = Connection.ReadDocumentSettings().OracleDatabaseSettings.IndexTablespace;
			if (!string.IsNullOrEmpty(indexTablespace)) {
				commandText.Append(" tablespace ");
				commandText.Append(indexTablespace);
			}
			using (Command command = new Command(commandText.ToString(), Connection)) {
				Reset();
				command.ExecuteNonQuery();
			}
		}

		#endregion

		/// <summary>
		/// Returns a ROWID column at position -1, outside the real column positions, and creates a
		/// new object on each call. Views and virtual tables return null.
		/// </summary>
		public OracleAttribute GetRowIdPseudoAttribute() {
			if (IsView || isVirtual) {
				return null;
			}
			OracleAttribute attribute = new OracleAttribute(this, -1, "ROWID", false, "ROWID", null, null, null, null, null, null);
			return attribute;
		}

		#region InsertAndReturn

		public override bool SupportsInsertAndReturn {
			get {
				// A view with more than one base table, or a virtual table, cannot insert and
				// return. Reading ViewTargets here may query the dictionary.
				if ((IsView && ViewTargets.Count > 1) || isVirtual) {
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// attributes and values are parallel arrays of equal, non-zero length.
		/// </summary>
		public override long InsertAndReturn(IAttribute[] attributes, object[] values, IAttribute[] returning, out object[] returnedValues) {
			if (!SupportsInsertAndReturn) {
				throw new NotSupportedException();
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			if (values == null) {
				throw new ArgumentNullException("values");
			}
			int count = attributes.Length;
			if (count == 0) {
				throw new ArgumentOutOfRangeException("attributes");
			}
			if (values.Length != count) {
				throw new ArgumentOutOfRangeException("values");
			}
			// With nothing to return, a plain Insert runs and the returned array is empty.
			if (returning == null || returning.Length == 0) {
				returnedValues = new object[0];
				return Insert(attributes, values);
			}
			DataParameter[] parameters;
			OracleSqlBuilder builder = (OracleSqlBuilder)Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
			// The builder lays out the parameters as the inputs first and then one per returning
			// attribute; the binding loop below depends on that layout. For example, 3 attributes
			// and 2 returning give inputs at 0–2 and outputs at 3–4.
			string commandText = builder.BuildInsertAndReturnCommand(this, attributes, returning, null, out parameters);
			for (int parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++) {
				IAttribute attribute;
				DataParameter parameter = parameters[parameterIndex];
				object value;
				if (parameterIndex < count) {
					attribute = attributes[parameterIndex];
					value = values[parameterIndex];
				} else {
					attribute = returning[parameterIndex - count];
					value = null;
				}
				// Output parameters are bound with a null value converted for their type, so the
				// provider knows what to hand back.
				parameter.Value = builder.GetParameterBindingValue(value, attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
			}
			int rows;
			using (Command command = new Command(commandText, Connection)) {
				command.Parameters.AddRange(parameters);
				rows = command.ExecuteNonQuery();
			}
			// The returned values are read from the parameters after count, in the same order as
			// returning.
			returnedValues = new object[parameters.Length - count];
			int i = 0;
			for (int parameterIndex = count; parameterIndex < parameters.Length; parameterIndex++) {
				returnedValues[i++] = parameters[parameterIndex].Value;
			}
			return rows;
		}

		#endregion

		#region InsertBulkAndReturn

		/// <summary>
		/// values is by column: values[i] holds every record's value for attributes[i]. For
		/// example, 2 attributes × 5 records gives values.Length 2, with each inner array of length
		/// 5.
		/// </summary>
		public override long InsertBulkAndReturn(IAttribute[] attributes, object[][] values, IAttribute[] returning, out object[][] returnedValues) {
			if (!SupportsInsertAndReturn) {
				throw new NotSupportedException();
			}
			if (attributes == null) {
				throw new ArgumentNullException("attributes");
			}
			if (values == null) {
				throw new ArgumentNullException("values");
			}
			int count = attributes.Length;
			if (count == 0) {
				throw new ArgumentOutOfRangeException("attributes");
			}
			if (values.Length != count) {
				throw new ArgumentOutOfRangeException("values");
			}
			// The record count comes from the first column, and every other column must have the
			// same length.
			int recordCount = values[0].Length;
			for (int parameterIndex = 1; parameterIndex < values.Length; parameterIndex++) {
				if (values[parameterIndex].Length != recordCount) {
					throw new ArgumentOutOfRangeException("values");
				}
			}
			if (returning == null || returning.Length == 0) {
				returnedValues = new object[0][];
				return InsertBulk(attributes, values);
			}
			DataParameter[] parameters;
			OracleSqlBuilder builder = (OracleSqlBuilder)Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
			string commandText = builder.BuildInsertAndReturnCommand(this, attributes, returning, null, out parameters);
			for (int parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++) {
				IAttribute attribute;
				DataParameter parameter = parameters[parameterIndex];
				object[] value;
				if (parameterIndex < count) {
					attribute = attributes[parameterIndex];
					value = values[parameterIndex];
				} else {
					attribute = returning[parameterIndex - count];
					value = null;
				}
				// Each parameter is bound to an array of recordCount values; output parameters get
				// arrays of converted nulls.
				object[] bindValue = new object[recordCount];
				for (int recordIndex = 0; recordIndex < recordCount; recordIndex++) {
					object attributeValue = (value == null) ? null : value[recordIndex];
					bindValue[recordIndex] = builder.GetParameterBindingValue(attributeValue, attribute.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => attribute));
				}
				parameter.Value = bindValue;
			}
			int rows;
			using (Command command = new Command(commandText, Connection)) {
				command.Parameters.AddRange(parameters);
				// ExecuteArray runs the statement once per record using array binding, and its
				// return value is passed back as the row count.
				rows = command.ExecuteArray(recordCount);
			}
			returnedValues = new object[parameters.Length - count][];
			int i = 0;
			for (int parameterIndex = count; parameterIndex < parameters.Length; parameterIndex++) {
				// A returned array may not be an object[], for example a typed numeric array; in
				// that case it is boxed element by element into a new object[].
				Array value = (Array)parameters[parameterIndex].Value;
				object[] returnedValue = value as object[];
				if (returnedValue == null) {
					returnedValue = new object[value.Length];
					for (int valueIndex = 0; valueIndex < returnedValue.Length; valueIndex++) {
						returnedValue[valueIndex] = value.GetValue(valueIndex);
					}
				}
				returnedValues[i++] = returnedValue;
			}
			return rows;
		}

		#endregion

		#region Truncate

		public override void Truncate() {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			// Synonyms and views are emptied through Delete(null, null) instead of truncate table,
			// which runs only for plain tables. No cache is reset.
			if (IsSynonym || IsView) {
				Delete(null, null);
			} else {
				StringBuilder commandText = new StringBuilder();
				commandText.Append("truncate table ");
				AppendFullName(commandText);
				using (Command command = new Command(commandText.ToString(), Connection)) {
					command.ExecuteNonQuery();
				}
			}
		}

		#endregion

		#region GetNextID

		/// <summary>
		/// Returns max(column)+1, or 1 for an empty table. With True, only ids below 10000 are
		/// counted; with False, the result is raised to at least 10000. For example, a max of 42
		/// with False gives 10000, and a max of 12000 gives 12001.
		/// </summary>
		public override long GetNextID(String columnName, Connection.UseIDGreaterThan10000 idGreater) {
			if (String.IsNullOrEmpty(columnName)) {
				throw new ArgumentNullException(ParameterColumnName);
			}
			Int64 id = 0;
			// The column and the table name, without the owner, are placed directly into the SQL
			// text.
			String sql = "SELECT nvl(max(" + columnName + ")+1, 1) FROM " + Name;
			if (idGreater == Connection.UseIDGreaterThan10000.True) {
				sql = sql + " WHERE " + columnName + " < 10000";
			}
			using (Command command = new Command(sql, Connection)) {
				object obj = command.ExecuteScalar();
				if (!(obj is DBNull)) {
					id = Convert.ToInt64(obj);
				}
			}
			if (idGreater == Connection.UseIDGreaterThan10000.False && id < 10000) {
				id = 10000;
			}
			return id;
		}

		public override long GetNextID(String columnName, long lowerBound, long upperBound, long alternate) {
			if (String.IsNullOrEmpty(columnName)) {
				throw new ArgumentNullException(ParameterColumnName);
			}
			// {0}=lower, {1}=upper, {2}=alternate, {3}=column, {4}=table. If lower is unused it is
			// returned. Otherwise the query returns one past the smallest id in [lower, upper)
			// whose successor is free. For example, with lower 1 and ids 1, 2, 3, 5 it returns 4.
			String sql = @"select nvl(
  case when exists (select {3} from {4} where {3} = {0}) then
    (select min({3})+1 from {4} t where {0} <= {3} and {3} < {1}
    and not exists (select {3} from {4} where {3} = t.{3}+1))
  else {0} end,
  (select nvl(max({3})+1, {1}) from {4} where {3} >= {2}))
from dual";
			sql = string.Format(sql, lowerBound, upperBound, alternate, columnName, Name);
			using (Command command = new Command(sql, Connection)) {
				return Convert.ToInt64(command.ExecuteScalar());
			}
		}
		#endregion

		///<summary>	Updates the srid for geom described by srid.	</summary>
		///<param name="srid">	The srid.	</param>
		public override void UpdateSridForGeom(long? srid) {
			// Sets the SRID of every USER_SDO_GEOM_METADATA row whose table name matches this one
			// case-insensitively. Quotes in the name are doubled, and a null srid is written as
			// SQL null.
			using (Command metadataCommand = new Command(string.Format(CultureInfo.InvariantCulture, "update USER_SDO_GEOM_METADATA set SRID = {1} where upper(TABLE_NAME) = upper('{0}')", Name?.Replace("'", "''"), ((srid != null) ? srid.ToString() : "null")), Connection)) {
				metadataCommand.ExecuteNonQuery();
			}
			// Then rewrites SDO_SRID inside each non-null value of the column named GEOM; other
			// geometry columns are not touched.
			using (Command command = new Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "update {0} S set S.GEOM.SDO_SRID = {1} where S.GEOM is not null", Name, ((srid != null) ? srid.ToString() : "null")), Connection)) {
				command.ExecuteNonQuery();
			}
		}

		#region explicit ICommonTable implementation

		protected override IList<IAttribute> GetAttributesForExplicitImplementation() {
			// The cache is used when present, otherwise Attributes loads it. The result is a fresh
			// IAttribute list.
			OracleAttribute[] myAttributes = attributes;
			if (myAttributes == null) {
				List<OracleAttribute> attributes = Attributes;
				myAttributes = attributes.ToArray();
			}
			List<IAttribute> baseAttributes = new List<IAttribute>(myAttributes.Length);
			for (int attributeIndex = 0; attributeIndex < myAttributes.Length; attributeIndex++) {
				baseAttributes.Add(myAttributes[attributeIndex]);
			}
			return baseAttributes;
		}

		[DelegationMethod]
		protected override bool TryGetAttributeForExplicitImplementation(string name, out IAttribute attribute) {
			//NOSONAR

			if (TryGetAttribute(name, out OracleAttribute foundAttribute)) {
				attribute = foundAttribute;
				return true;
			}
			attribute = null;
			return false;
		}

		protected override IList<IAttribute> GetPrimaryKeyForExplicitImplementation() {
			OracleAttribute[] myPrimaryKey = primaryKey;
			if (myPrimaryKey == null) {
				// Loading through PrimaryKey leaves the field as an array, possibly empty, and it
				// is read again here.
				List<OracleAttribute> attributes = PrimaryKey;
				myPrimaryKey = primaryKey;
			}
			// No key is returned as null, matching the PrimaryKey property.
			if (myPrimaryKey.Length == 0) {
				return null;
			}
			List<IAttribute> baseAttributes = new List<IAttribute>(myPrimaryKey.Length);
			for (int attributeIndex = 0; attributeIndex < myPrimaryKey.Length; attributeIndex++) {
				baseAttributes.Add(myPrimaryKey[attributeIndex]);
			}
			return baseAttributes;
		}

		protected override IEnumerable<KeyValuePair<string, IList<IAttribute>>> GetUniqueConstraintsForExplicitImplementation() {
			KeyValuePair<string, OracleAttribute[]>[] myUniqueConstraints = uniqueConstraints;
			if (myUniqueConstraints == null) {
				// UniqueConstraints loads lazily inside its iterator, so one MoveNext is enough to
				// fill the cache; the loop breaks straight away. Even with zero constraints, the
				// first MoveNext runs the load.
				foreach (KeyValuePair<string, List<OracleAttribute>> entry in UniqueConstraints) { //NOSONAR
					break;
				}
				myUniqueConstraints = uniqueConstraints;
			}
			for (int i = 0; i < myUniqueConstraints.Length; i++) {
				KeyValuePair<string, OracleAttribute[]> entry = myUniqueConstraints[i];
				// Each constraint's columns are copied into a new IAttribute list.
				List<IAttribute> attributes = new List<IAttribute>(entry.Value.Length);
				for (int valueIndex = 0; valueIndex < entry.Value.Length; valueIndex++) {
					attributes.Add(entry.Value[valueIndex]);
				}
				yield return new KeyValuePair<string, IList<IAttribute>>(entry.Key, attributes);
			}
		}

		protected override ICollection<ITable> GetViewTargetsForExplicitImplementation() {
			OracleTable[] myViewTargets = viewTargets;
			if (myViewTargets == null) {
				// Loads through ViewTargets when the cache is empty; the result is copied into
				// ITable form.
				List<OracleTable> viewTargets = ViewTargets;
				myViewTargets = viewTargets.ToArray();
			}
			List<ITable> baseViewTargets = new List<ITable>(myViewTargets.Length);
			for (int viewTargetIndex = 0; viewTargetIndex < myViewTargets.Length; viewTargetIndex++) {
				baseViewTargets.Add(myViewTargets[viewTargetIndex]);
			}
			return baseViewTargets;
		}

		protected override ICollection<ITable> GetDependentViewsAndSynonymsForExplicitImplementation() {
			OracleTable[] myDependentViewsAndSynonyms = dependentViewsAndSynonyms;
			if (myDependentViewsAndSynonyms == null) {
				// Loads through DependentViewsAndSynonyms when the cache is empty.
				List<OracleTable> dependentViewsAndSynonyms = DependentViewsAndSynonyms;
				myDependentViewsAndSynonyms = dependentViewsAndSynonyms.ToArray();
			}
			List<ITable> baseDependentViewsAndSynonyms = new List<ITable>(myDependentViewsAndSynonyms.Length);
			for (int dependentViewOrSynonymIndex = 0; dependentViewOrSynonymIndex < myDependentViewsAndSynonyms.Length; dependentViewOrSynonymIndex++) {
				baseDependentViewsAndSynonyms.Add(myDependentViewsAndSynonyms[dependentViewOrSynonymIndex]);
			}
			return baseDependentViewsAndSynonyms;
		}

		protected override ITable GetSynonymTargetForExplicitImplementation() //NOSONAR
		{
			return SynonymTarget;
		}

		protected override IEnumerable<IIndex> GetIndexesForExplicitImplementation() {
			OracleIndex[] myIndexes = indexes;
			if (myIndexes == null) {
				// Loads through Indexes when the cache is empty, keeping the position-sorted
				// order.
				List<OracleIndex> indexes = Indexes;
				myIndexes = indexes.ToArray();
			}
			List<IIndex> baseIndexes = new List<IIndex>(myIndexes.Length);
			for (int indexIndex = 0; indexIndex < myIndexes.Length; indexIndex++) {
				baseIndexes.Add(myIndexes[indexIndex]);
			}
			return baseIndexes;
		}

		[DelegationMethod]
		protected override IAttribute GetRowIdPseudoAttributeForExplicitImplementation() {
			return GetRowIdPseudoAttribute();
		}

		#endregion

		#endregion

		#region Non Interface Members

		/// <summary>
		/// These flags let loaders see which caches are already filled, so they can skip those
		/// caches.
		/// </summary>
		internal bool AttributesSet {
			get {
				return attributes != null;
			}
		}

		internal bool SpatialMetaDataSet {
			get {
				OracleAttribute[] myAttributes = attributes;
				// Spatial metadata counts as set when there are no columns, or when the first
				// column has it; the first column stands for all of them.
				return myAttributes != null && (myAttributes.Length == 0 || myAttributes[0].SpatialMetaDataSet);
			}
		}

		internal bool PrimaryKeySet {
			get {
				return primaryKey != null;
			}
		}

		internal bool UniqueConstraintsSet {
			get {
				return uniqueConstraints != null;
			}
		}

		internal bool SynonymTargetSet {
			get {
				return synonymTargetSet;
			}
		}

		#region utilities

		/// <summary>
		/// Writes "OWNER.NAME", or just the name when the schema name is empty. Nothing is quoted,
		/// so case and special characters pass through as stored.
		/// </summary>
		internal void AppendFullName(StringBuilder builder) {
			if (!string.IsNullOrEmpty(schemaName)) {
				builder.Append(schemaName);
				builder.Append('.');
			}
			builder.Append(name);
		}

		/// <summary>
		/// Clears the structure caches so the next reads query the dictionary again. isTemporary,
		/// primaryKeyName and dependentViewsAndSynonyms are not cleared.
		/// </summary>
		internal void Reset() {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			attributes = null;
			primaryKey = null;
			uniqueConstraints = null;
			viewDefinitionSet = false;
			viewDefinition = null;
			synonymTargetSet = false;
			synonymTarget = null;
			indexes = null;
		}

		internal OracleAttribute BuildOracleAttribute(int position, DataReader reader) {
			string name = reader.GetString(0);
			bool nullable = string.Equals("Y", reader.GetString(1), StringComparison.Ordinal);
			string schemaname = reader.GetString(2);
			string typeName = reader.GetString(3);
			// Object types get their owner as a prefix; for example, owner MDSYS with type
			// SDO_GEOMETRY becomes "MDSYS.SDO_GEOMETRY". Built-in types have a null owner and keep
			// the bare name.
			if (!string.IsNullOrEmpty(schemaname) && !string.IsNullOrEmpty(typeName)) {
				typeName = schemaname + "." + typeName;
			}
			// Numeric dictionary values are read as double and cut to int, and NULL stays null.
			int? length = reader.IsDBNull(4) ? (int?)null : (int?)reader.GetDouble(4);
			int? precision = reader.IsDBNull(5) ? (int?)null : (int?)reader.GetDouble(5);
			int? scale = reader.IsDBNull(6) ? (int?)null : (int?)reader.GetDouble(6);
			int? charLength = reader.IsDBNull(7) ? (int?)null : (int?)reader.GetDouble(7);
			string defaultValue = reader.GetString(8);
			AttributeLengthUnit? charUsed = null;
			// char_used "C" means character length and "B" means byte length; NULL or any other
			// value leaves the unit null.
			if (!reader.IsDBNull(9)) {
				string myCharUsed = reader.GetString(9);
				if (string.Equals(myCharUsed, "C")) {
					charUsed = AttributeLengthUnit.Character;
				}
				else if (string.Equals(myCharUsed, "B")) {
					charUsed = AttributeLengthUnit.Byte;
				}
			}
			return new OracleAttribute(this, position, name, nullable, typeName, length, charUsed, precision, scale, charLength, defaultValue);
		}

		/// <summary>
		/// Keys are ordinal and case-sensitive, and Add throws if two columns share the same name.
		/// Reading Attributes here may load the columns first.
		/// </summary>
		internal Dictionary<string, OracleAttribute> BuildAttributeMap() {
			Dictionary<string, OracleAttribute> attributeMap = new Dictionary<string, OracleAttribute>(StringComparer.Ordinal);
			foreach (OracleAttribute attribute in Attributes) {
				attributeMap.Add(attribute.Name, attribute);
			}
			return attributeMap;
		}

		/// <summary>
		/// Lets loaders set the key directly; a null list is stored as empty, which means no
		/// primary key.
		/// </summary>
		internal void SetPrimaryKey(string pKeyName, List<OracleAttribute> pKey) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			primaryKeyName = pKeyName;
			primaryKey = (pKey == null) ? new OracleAttribute[0] : pKey.ToArray();
		}

		internal void SetUniqueConstraints(List<KeyValuePair<string, OracleAttribute[]>> unis) {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			if (unis == null) {
				uniqueConstraints = new KeyValuePair<string, OracleAttribute[]>[0];
			} else {
				// The caller's list is sorted in place by column positions, the same ordering the
				// UniqueConstraints loader applies.
				unis.Sort((x, y) => CompareAttributeLists(x.Value, y.Value));
				uniqueConstraints = unis.ToArray();
			}
		}

		internal void ReadSpatialMetaData() {
			if (IsVirtual) {
				throw new InvalidOperationException();
			}
			Dictionary<string, KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>> map = new Dictionary<string, KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>>(StringComparer.Ordinal);
			if (IsSynonym) {
				// A synonym copies its target's spatial details, but only for columns that have
				// dimension info.
				foreach (OracleAttribute targetAttribute in SynonymTarget.Attributes) {
					CoordinateSystemDetails details = targetAttribute.CoordinateSystemDetails;
					DimensionalInfo[] diminfo = targetAttribute.Diminfo;
					if (diminfo != null) {
						map[targetAttribute.Name] = new KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>(details, diminfo);
					}
				}
			} else {
				OracleStructureSupport support = new OracleStructureSupport(Connection);
				Provider.ConnectionIdentifier.Oracle identifier = (Provider.ConnectionIdentifier.Oracle)Connection.Identifier;
				// The owner is compared with the connection user name by exact, case-sensitive
				// equality; any difference takes the all_ view with an owner filter.
				if (identifier.UserName == Owner) {
					ReadDiminfo(UserSdoGeomMetadataTableName, "", support, map);
				} else {
					ReadDiminfo(AllSdoGeomMetadataTableName, string.Format(SqlSelectSpatialMetadataOwnerWhere, Owner?.Replace("'", "''")), support, map);
				}
			}
			// Applies the map to every column; columns not in the map get null metadata.
			SetSpatialMetaData(map);
		}

		/// <summary>
		/// Reads a dimension array column as records, taking fields 1 and 2 as the lower and upper
		/// bounds and field 3 as the tolerance. A NULL column gives null.
		/// </summary>
		internal static DimensionalInfo[] ReadDimInfo(DataReader reader, int index) {
			if (reader.IsDBNull(index)) {
				return null;
			}
			List<DimensionalInfo> diminfo = new List<DimensionalInfo>();
			IEnumerable infos = (IEnumerable)reader.GetValue(index);
			foreach (IDataRecord data in infos) {
				double min = Convert.ToDouble(data.GetValue(1));
				double max = Convert.ToDouble(data.GetValue(2));
				decimal tolerance = Convert.ToDecimal(data.GetValue(3));
				diminfo.Add(
					new DimensionalInfo {
						Min = min,
						Max = max,
						Tolerance = tolerance
					});
			}
			// The enumerable returned by the provider is disposed when it supports IDisposable.
			if (infos is IDisposable) {
				((IDisposable)infos).Dispose();
			}
			return diminfo.ToArray();
		}

		internal void SetSpatialMetaData(Dictionary<string, KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>> info) {
			// Reading Attributes may load the columns. Every column is overwritten, so passing a
			// null map clears all spatial data.
			foreach (OracleAttribute attribute in Attributes) {
				KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]> metaData;
				if (info != null && info.TryGetValue(attribute.Name, out metaData)) {
					attribute.CoordinateSystemDetails = metaData.Key;
					attribute.Diminfo = metaData.Value;
				} else {
					attribute.CoordinateSystemDetails = null;
					attribute.Diminfo = null;
				}
			}
		}
		#endregion

		#region compare utilities

		/// <summary>
		/// Orders lists of columns by their positions: null lists sort last, then elements are
		/// compared one by one, and a shorter prefix comes first. For example, [1,3] &lt; [1,4],
		/// and [1] &lt; [1,2].
		/// </summary>
		int CompareAttributeLists(IList<OracleAttribute> x, IList<OracleAttribute> y) {
			if (x == null) {
				return (y == null) ? 0 : +1;
			}
			if (y == null) {
				return -1;
			}
			for (int i = 0; ; i++) {
				if (i == x.Count) {
					return (i == y.Count) ? 0 : -1;
				}
				if (i == y.Count) {
					return +1;
				}
				int delta = x[i].Position.CompareTo(y[i].Position);
				if (delta != 0) {
					return delta;
				}
			}
		}

		#endregion

		/// <summary>
		/// Fills the map with one entry per registered geometry column. For each column row a
		/// second query reads its dimensions, while the outer reader stays open.
		/// </summary>
		private void ReadDiminfo(string tableName, string ownerWhere, OracleStructureSupport support, IDictionary<string, KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>> map) {
			string sql = string.Format(SqlSelectSpatialMetadata, tableName, ownerWhere);
			using (Command command = new Command(sql, Connection)) {
				command.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
				using (DataReader reader = command.ExecuteReader()) //NOSONAR
				{
					while (reader.Read()) {
						string columnName = reader.GetString(0);
						// A NULL SRID gives null coordinate system details; otherwise the details
						// are looked up from the SRID.
						int? srid = reader.IsDBNull(1) ? (int?)null : reader.GetInt32(1);
						CoordinateSystemDetails details;
						if (srid.HasValue) {
							details = support.GetCoordinateSystemDetails(srid.Value);
						} else {
							details = null;
						}
						IList<DimensionalInfo> metaData = null;

						string sqlDiminfo = string.Format(SqlSelectSpatialMetadataDiminfo, tableName, ownerWhere);
						using (Command diminfoCommand = new Command(sqlDiminfo, Connection)) {//NOSONAR
							diminfoCommand.Parameters.Add(new DataParameter(parameterTableName, DbDataType.String, Name, ParameterDirection.Input));
							diminfoCommand.Parameters.Add(new DataParameter("columnName", DbDataType.String, columnName, ParameterDirection.Input));
							using (DataReader diminfoReader = diminfoCommand.ExecuteReader()) {
								while (diminfoReader.Read()) {
									if (metaData == null) {
										metaData = new List<DimensionalInfo>();
									}
									double min = Convert.ToDouble((object)(diminfoReader.GetValue(1)));
									double max = Convert.ToDouble((object)diminfoReader.GetValue(2));
									// The tolerance is read from field 0 to match the select order
									// of SqlSelectSpatialMetadataDiminfo.
									decimal tolerance = Convert.ToDecimal((object)diminfoReader.GetValue(0));
									DimensionalInfo dimInfo = new DimensionalInfo {
										Min = min,
										Max = max,
										Tolerance = tolerance
									};
									metaData.Add(dimInfo);
								}
							}
						}
						// A column with no dimension rows gets null dimension info; a synonym's
						// ReadSpatialMetaData then skips such a column.
						map[columnName] = new KeyValuePair<CoordinateSystemDetails, DimensionalInfo[]>(details, (metaData == null) ? null : metaData.ToArray());
					}
				}
			}
		}

		#endregion
	}
}
