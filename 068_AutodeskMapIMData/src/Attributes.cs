/*
 * Holds the ordered column list of one table, with a name-to-position map and the positions of the
 * primary key and first geometry column kept in a shared info object. Load fills the list from the
 * table's schema, merges captions, descriptions, units and system flags read from TB_ATTRIBUTE for
 * feature classes, then picks a primary key through several fallbacks. The Add and Remove paths
 * change the database column first when the table exists, then update the in-memory list through
 * AddSimple and RemoveSimple. Those two, like ClearSimple, install a new info object instead of
 * editing the current one, because copies built for the same table share it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data {
	/// <summary>
	/// List order is column order, and the info map must hold each attribute's list position.
	/// Lookups by string upper-case the key first, so they only find entries whose stored name
	/// matches that upper-case form under the map's comparer.
	/// </summary>
	public class Attributes : IList, IEnumerable<Attribute> {
		#region Members
		/// <summary>
		/// Name of the Oracle catalog view that cSelectColumns reads column metadata from.
		/// </summary>
		internal const string OracleTableName = "ALL_TAB_COLUMNS";
		/// <summary>
		/// Name of the table that cSelectColumnsTopobaseTable reads captions, descriptions, units
		/// and system flags from.
		/// </summary>
		public const string TopobaseTableName = "TB_ATTRIBUTE";

		/// <summary>
		/// Lookup state for one column list: the owning table, a name-to-position map, and the key
		/// and geometry positions, where -1 means none. Collections copied for the same table hold
		/// the same instance, so the modifying paths replace it instead of changing it in place.
		/// </summary>
		private class AttributesInfo {
            internal Table Table;

            /// <summary>
            /// Created on first use through NameToIndex, so a fresh info object needs no map until
            /// a lookup or add happens.
            /// </summary>
            private Autodesk.Map.IM.Collections.Generic.HashMap<string, int> nameToIndex;

            /// <summary>
            /// Every read goes through this property, so the map always exists once anything has
            /// touched it.
            /// </summary>
            [NotNull]
            internal IDictionary<string, int> NameToIndex => this.nameToIndex ??= new Autodesk.Map.IM.Collections.Generic.HashMap<string, int>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.StringEqualityComparer.Instance);

            /// <summary>
            /// Position of the primary key in the list, or -1 when none is known; PrimaryKey
            /// returns null for -1.
            /// </summary>
            internal int PrimaryKeyIndex = -1;
            /// <summary>
            /// Position of the first geometry column, or -1 when there is none; later geometry
            /// columns do not move it.
            /// </summary>
            internal int GeometryIndex = -1;

            /// <summary>
            /// Starts with no map entries and no key or geometry position; ClearSimple and
            /// GetAttributes begin from this state.
            /// </summary>
            public AttributesInfo(Table table) {
                this.Table = table;
            }

            /// <summary>
            /// Copies the table and both positions and takes a Clone of the name map, so AddSimple
            /// and RemoveSimple build their updated lookup on a new object instead of the one other
            /// collections may still hold.
            /// </summary>
            public AttributesInfo([NotNull] AttributesInfo infoToCopy) {
                if (infoToCopy == null) {
                    throw new ArgumentNullException(nameof(infoToCopy));
                }

                this.Table = infoToCopy.Table;
                this.PrimaryKeyIndex = infoToCopy.PrimaryKeyIndex;
                this.GeometryIndex = infoToCopy.GeometryIndex;
                // Reading NameToIndex here creates the source map if it was still null, so the
                // cast finds a HashMap and the clone runs.
                Autodesk.Map.IM.Collections.Generic.HashMap<string, int>? clonedNameToIndex = infoToCopy.NameToIndex as Autodesk.Map.IM.Collections.Generic.HashMap<string, int>;
                if (clonedNameToIndex != null) {
                    this.nameToIndex = clonedNameToIndex.Clone();
                }
            }
        }
		/// <summary>
		/// Replaced as a whole by AddSimple, RemoveSimple and ClearSimple; after the copy
		/// constructor runs for the same table it may be the same instance as another collection's.
		/// </summary>
		private AttributesInfo infos;
		/// <summary>
		/// The columns in order; every position stored in infos indexes into this list and must
		/// stay in step with it.
		/// </summary>
		private readonly List<Attribute> list;

		/// <summary>
		/// Column that links TB_ATTRIBUTE rows to a feature class, matching the fClassID filter in
		/// cSelectColumnsTopobaseTable.
		/// </summary>
		internal static readonly string FeatureClassIdColumnName = "F_CLASS_ID";

		/// <summary>
		/// Reads the per-class display data that Load merges into each column. The fClassID
		/// parameter receives the feature class ID as a 64-bit integer, and each result row is
		/// keyed by NAME.
		/// </summary>
		private const string cSelectColumnsTopobaseTable = "select NAME, CAPTION, DESCRIPTION, UNIT_ID, IS_SYSTEM " +
														   "from TB_ATTRIBUTE " +
														   "where F_CLASS_ID = :fClassID";
		/// <summary>
		/// Column definitions from the Oracle catalog, matched on upper-cased owner and table names
		/// and returned in COLUMN_ID order.
		/// </summary>
		private const string cSelectColumns = "select COLUMN_NAME, DATA_TYPE, DATA_PRECISION, DATA_LENGTH, DATA_SCALE, NULLABLE, DATA_DEFAULT, CHAR_LENGTH " +
											  "from ALL_TAB_COLUMNS " +
											  "where upper(OWNER) = :ownerName and upper(TABLE_NAME) = :tableName " +
											  "order by COLUMN_ID";
		/// <summary>
		/// Columns of the table's primary key constraint: rows of ALL_CONS_COLUMNS whose constraint
		/// name belongs to a CONSTRAINT_TYPE 'P' entry in ALL_CONSTRAINTS.
		/// </summary>
		private const string cFindPrimaryKey = "select COLUMN_NAME " +
											   "from ALL_CONS_COLUMNS a " +
											   "where OWNER = :ownerName and TABLE_NAME = :tableName and " +
											   "EXISTS (select 1 from ALL_CONSTRAINTS b where CONSTRAINT_TYPE = 'P' and OWNER = :ownerName and TABLE_NAME = :tableName and " +
											   "a.CONSTRAINT_NAME = b.CONSTRAINT_NAME)";
		/// <summary>
		/// Primary key column recorded for a view in TB_VIEW_DEFINITION, matched on the upper-cased
		/// view name.
		/// </summary>
		private const string cFindPrimaryKeyForView = "select PRIMARY_KEY_COLUMN " +
													  "from TB_VIEW_DEFINITION " +
													  "where upper(VIEW_NAME) = :viewName";

        /// <summary>
        /// Pairs a system column name with the kind of measuring unit its values use; the static
        /// constructor turns the array into a lookup.
        /// </summary>
        private class SystemAttributeDefinition {
            private readonly Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType _unitType;
            private readonly string _attributeName;

            public SystemAttributeDefinition(string attributeName, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType unitType) {
                this._attributeName = attributeName;
                this._unitType = unitType;
            }

            public string AttributeName {
                get { return this._attributeName; }
            }

            public Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType UnitType {
                get { return this._unitType; }
            }
        }
		#endregion
		#region Static methods
		/// <summary>
		/// Maps a system column name to its MeasuringUnitType. Load consults it for feature class
		/// columns that have no TB_ATTRIBUTE row, marking them as system columns and taking their
		/// unit type.
		/// </summary>
		private static readonly Hashtable tbSystemAttributes;
		/// <summary>
		/// Every name here must be distinct, because the static constructor adds them with
		/// Hashtable.Add, which throws on a repeated key.
		/// </summary>
		private static readonly SystemAttributeDefinition[] tbSystemAttributeDefs = new[]{
																		new SystemAttributeDefinition("FID", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("GEOM", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("AREA", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Area),
																		new SystemAttributeDefinition("LENGTH", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length),
																		new SystemAttributeDefinition("LENGTH2D", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length),
																		new SystemAttributeDefinition("LENGTH3D", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length),
																		new SystemAttributeDefinition("ORIENTATION", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Angle),
																		new SystemAttributeDefinition("JOB_VERSION", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("ID_AcadType", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("D1", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("D2", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("D3", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("D4", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("D5", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("S1", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("S2", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("S3", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("S4", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("S5", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("T1", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("T2", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("LAYER_NAME", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("COLOR", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("COLOR_BYLAYER", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("HANDLE", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("QUALITY", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("Z", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length),//polygon z for Area type
																		new SystemAttributeDefinition("LABEL_DEF_ID", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("FID_PARENT", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("LABEL_TEXT", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("ORIGIN", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("PRE", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("SUF", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("DISPLAY_OPT", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("FRAME_SETTINGS", Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("MAPLINK" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("WMSVERSION" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("REQUEST" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("LAYERS" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("STYLES" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("SRS" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("TRANSPARENT" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("BGCOLOR" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown),
																		new SystemAttributeDefinition("BBOX" ,Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown)
																 };
		

		static Attributes() {
			// Sized to the definition count. Hashtable compares string keys with ordinary
			// case-sensitive string equality, so Load's lookup needs the column name in exactly
			// this spelling.
			tbSystemAttributes = new Hashtable(tbSystemAttributeDefs.Length);
			foreach (SystemAttributeDefinition systemAttr in tbSystemAttributeDefs) {
				tbSystemAttributes.Add(systemAttr.AttributeName, systemAttr.UnitType);
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Starts with room for 16 columns and no lookup entries; call Load or the Add methods to
		/// fill it.
		/// </summary>
		public Attributes([NotNull] Table table)
			: this(16, table) {
		}

		/// <summary>
		/// The capacity only presizes the list; the collection still starts empty.
		/// </summary>
		public Attributes(int capacity, [NotNull] Table table) {
			this.infos = new AttributesInfo(table);
			this.list = new List<Attribute>(capacity);
		}

		/// <summary>
		/// Copies each Attribute through its copy constructor, so the new list holds new Attribute
		/// objects at the same positions, which keeps the reused or copied lookup valid.
		/// </summary>
		public Attributes([NotNull] Attributes attrs, [NotNull] Table table) {
			if (attrs == null) {
				throw new ArgumentNullException(nameof(attrs));
			}

			// For the same table the lookup object is shared, not copied. Later edits through
			// AddSimple, RemoveSimple and ClearSimple replace infos, so they do not change what
			// the source collection sees.
			if (attrs.infos.Table == table) {
				this.infos = attrs.infos;
			}
			else {
				// For another table the positions and map are copied and only Table is swapped, so
				// every attribute keeps its index.
				this.infos = new AttributesInfo(attrs.infos) {
					Table = table
				};
			}
			
			int count = attrs.list.Count;
			this.list = new List<Attribute>(count);
			for (int i = 0; i < count; i++) {
				Attribute att = attrs.list[i];
				Attribute copy = new Attribute(att);
				this.list.Add(copy);
			}
		}

		/// <summary>
		/// Same sharing rule as the public copy constructor; each element is built with the
		/// Attribute constructor that also takes value.
		/// </summary>
		internal Attributes([NotNull] Attributes attrs, [NotNull] Table table, [CanBeNull] object value) {
			if (attrs == null) {
				throw new ArgumentNullException(nameof(attrs));
			}

			if (attrs.infos.Table == table) {
				this.infos = attrs.infos;
			}
			else {
				this.infos = new AttributesInfo(attrs.infos) {
					Table = table
				};
			}

			int count = attrs.list.Count;
			this.list = new List<Attribute>(count);
			for (int i = 0; i < count; i++) {
				Attribute att = attrs.list[i];
				Attribute copy = new Attribute(att, value);
				this.list.Add(copy);
			}
		}

		/// <summary>
		/// Wraps an already built lookup and list as they are, for GetAttributes; the caller must
		/// have kept their positions consistent.
		/// </summary>
		private Attributes(AttributesInfo infos, List<Attribute> list) {
			this.infos = infos;
			this.list = list;
		}
		#endregion

		#region Exposed Methods
		[CanBeNull]
		public Attribute this[[NotNull] string name] {
			get {
				if (name == null) {
					throw new ArgumentNullException(nameof(name));
				}

				int index;
				// The map is queried with the invariant upper-case form, so "fid" and "FID" look
				// up the same key; a missing name yields null instead of an exception.
				if (this.infos.NameToIndex.TryGetValue(name.ToUpper(CultureInfo.InvariantCulture), out index)) {
					return this.list[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Unlike the indexer, a missing column throws AttributeNotFoundException. The table name
		/// for the message comes from the first attribute, with a resource text as fallback when
		/// the list is empty or reading the name fails.
		/// </summary>
		[NotNull]
		public Attribute Get([NotNull] string name) {
			Attribute tbAttribute = this[name];
			if (tbAttribute == null) {
				string tableName = Properties.Resources.ExceptionTextColdNotEvaluate;
				try {
					// Any exception while reading the name is swallowed, so the not-found
					// exception below is still the one thrown.
					tableName = Count > 0 ? this[0].Table.Name : Properties.Resources.ExceptionTextColdNotEvaluate;
				}
				catch {
					//Ignore
				}
				throw new AttributeNotFoundException(tableName, name);
			}

			return tbAttribute;
		}

		/// <summary>
		/// Returns false with a null attribute when the column is missing, but a null or empty name
		/// throws ArgumentNullException instead of returning false.
		/// </summary>
		public bool TryGet([NotNull] string attributeName,
						   [CanBeNull] out Attribute attribute) {
			if (string.IsNullOrEmpty(attributeName)) throw new ArgumentNullException(nameof(attributeName));

			attribute = this[attributeName];
			if (attribute == null) return false;

			return true;
		}

		[CanBeNull]
		public Attribute this[int index] {
			get {
				// Out-of-range positions, negative ones included, give null: List throws
				// ArgumentOutOfRangeException and it is caught here.
				try {
					return this.list[index];
				}
				catch (ArgumentOutOfRangeException) {
					return null;
				}
			}
		}

		[CanBeNull]
		public Attribute PrimaryKey {
			get {
				int index = this.infos.PrimaryKeyIndex;
				// Null when Load found no key, when no column was added with primaryKey set, or
				// after the key column was removed.
				if (index == -1) {
					return null;
				}

				return this.list[index];
			}
		}

		[CanBeNull]
		public Attribute Geometry {
			get {
				int index = this.infos.GeometryIndex;
				// Returns the recorded first geometry column, or null when the table has none.
				if (index == -1) { //No geometry for attribute table
					return null;
				}

				return this.list[index];
			}
		}

		public bool Modified {
			// True as soon as any column reports a change; the setter copies the same flag to
			// every column, so false clears them all.
			get {
				foreach (Attribute attribute in list) {
					if (attribute.Modified) {
						return true;
					}
				}
				return false;
			}
			set {
				foreach (Attribute attribute in this) {
					attribute.Modified = value;
				}
			}
		}

		public bool Contains([NotNull] Attribute attribute) {
			if (attribute == null) {
				throw new ArgumentNullException(nameof(attribute));
			}

			// Matches on the attribute's Name as stored, without upper-casing it, so it finds the
			// entry only when the stored key equals that name under the map's comparer.
			return this.infos.NameToIndex.ContainsKey(attribute.Name);
		}

		public bool Contains([NotNull] string name) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			// Upper-cases with the invariant culture before the map check, the same rule as the
			// string indexer.
			return this.infos.NameToIndex.ContainsKey(name.ToUpper(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Returns the position recorded in the lookup for the attribute's name, or -1; the key is
		/// the name as stored, not upper-cased.
		/// </summary>
		public int IndexOf([NotNull] Attribute attribute) {
			if (attribute == null) {
				throw new ArgumentNullException(nameof(attribute));
			}
			int i;
			if (this.infos.NameToIndex.TryGetValue(attribute.Name, out i)) {
				return i;
			}
			return -1;
		}

		/// <summary>
		/// Case handling matches Contains(string); -1 means no column of that name.
		/// </summary>
		public int IndexOf([NotNull] string name) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			int i;
			if (this.infos.NameToIndex.TryGetValue(name.ToUpper(CultureInfo.InvariantCulture), out i)) {
				return i;
			}
			return -1;
		}
		#endregion

		#region Exposed Methods (modifying column list - by user)
		/// <summary>
		/// Rebuilds the list from the table's schema, discarding the previous columns and positions
		/// first.
		/// </summary>
		public void Load() {
			// ClearSimple installs a fresh lookup, so the steps below can add to infos directly
			// without affecting collections that shared the old one.
			ClearSimple();

			ITable iTable = this.infos.Table.ITable;
			// With no schema object, or for a view that is not valid on the database, the
			// collection stays empty with no key or geometry.
			if (iTable == null) return;

			if (iTable.IsView && !infos.Table.IsValidOnDb()) {
				return;
			}

            // Filled only for feature classes: column name mapped to CAPTION, DESCRIPTION,
            // optional UNIT_ID and IS_SYSTEM from TB_ATTRIBUTE.
            Autodesk.Map.IM.Collections.Generic.HashMap<string, Autodesk.Map.IM.Collections.Generic.HashMap<string,object>>? attributeAdditionalInfos = null;
			
			FeatureClass? fc = this.infos.Table as FeatureClass;
			if (fc != null) {//Read TB_ATTRIBUTE table for user defined attribute additional info. And overwrite the define in DAL
                attributeAdditionalInfos = new Autodesk.Map.IM.Collections.Generic.HashMap<string, Autodesk.Map.IM.Collections.Generic.HashMap<string, object>>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.StringEqualityComparer.Instance);
				using (Provider.Command command = new Provider.Command(cSelectColumnsTopobaseTable, fc.Connection)) {
					// Binds the feature class ID to :fClassID as a 64-bit input parameter.
					command.Parameters.Add(new Provider.DataParameter("fClassID", Provider.DbDataType.Int64, fc.ID, ParameterDirection.Input));
					using (Provider.DataReader dr = command.ExecuteReader()) {
						while (dr.Read()) {
							string attrName = dr.GetString(0);
							Autodesk.Map.IM.Collections.Generic.HashMap<string,object> attrubuteInfo = new Autodesk.Map.IM.Collections.Generic.HashMap<string, object>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.StringEqualityComparer.Instance);
							attrubuteInfo.Add("CAPTION", dr.GetString(1));
							// A NULL description becomes an empty string; CAPTION and IS_SYSTEM
							// are read without a NULL check.
							attrubuteInfo.Add("DESCRIPTION", dr.IsDBNull(2) ? string.Empty : dr.GetString(2));
							if (!dr.IsDBNull(3)) {
								// UNIT_ID is optional. When it is NULL, no entry is stored, and
								// the column gets MeasuringUnit.Unknown below.
								attrubuteInfo.Add("UNIT_ID", dr.GetInt64(3));
								}
							attrubuteInfo.Add("IS_SYSTEM", dr.GetBoolean(4));
							attributeAdditionalInfos.Add(attrName, attrubuteInfo);
						}
					}
				}
			}

			// Each schema column becomes one Attribute, in the order the schema returns them, so
			// list positions follow that order.
			foreach (IAttribute iAttribute in iTable.Attributes) {
				// For tables that are not feature classes these starting values stay: no caption,
				// description or system flag, and Unknown unit and unit type.
				string? caption = null;
				string? description = null;
				Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit unit = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Unknown;
				Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType unitType = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown;
				bool? isSystem = null;
				bool isFoundInTBAttribute = false;

				if (attributeAdditionalInfos != null) {
					Autodesk.Map.IM.Collections.Generic.HashMap<string, object>? attrubuteInfo;
					// A TB_ATTRIBUTE row takes precedence: its caption, description, unit and
					// system flag are used, and unitType stays Unknown.
					if (attributeAdditionalInfos.TryGetValue(iAttribute.Name, out attrubuteInfo)) {
						caption = Convert.ToString(attrubuteInfo["CAPTION"]);
						description = Convert.ToString(attrubuteInfo["DESCRIPTION"]);
						object? intValue;
						if (attrubuteInfo.TryGetValue("UNIT_ID", out intValue)) {
							// The stored UNIT_ID is converted to Int32 and cast to MeasuringUnit.
							unit = (Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit)Convert.ToInt32(intValue);
						}
						else {
							unit = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Unknown;
						}
						isSystem = Convert.ToBoolean(attrubuteInfo["IS_SYSTEM"]);
						isFoundInTBAttribute = true;
					}
					else {//use SHP internal column name or Specific column name during import
						// Columns without a TB_ATTRIBUTE row use their own name as caption and
						// count as user columns unless the static system list names them.
						caption = iAttribute.Name;
						description = string.Empty;
						unit = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Unknown;
						isSystem = false;
						isFoundInTBAttribute = false;

						// Case-sensitive lookup: a column named LENGTH gets unit type Length and
						// is flagged as system, while one named Length does not match.
						if (tbSystemAttributes.Contains(iAttribute.Name)) {
							unitType = (Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType)Convert.ToInt32(tbSystemAttributes[iAttribute.Name]);
							isSystem = true;
						}
					}
				}
				Attribute attribute = new Attribute(infos.Table, iAttribute, caption, description, unitType, unit);
				// IsSystemAttribute is set only when a value was decided, which happens only for
				// feature classes; for other tables the Attribute keeps its own starting value.
				if (isSystem.HasValue) {
					attribute.IsSystemAttribute = isSystem.Value;
				}
				// Only feature classes get the TB_ATTRIBUTE flag, because only for them was the
				// lookup made.
				if (fc != null) {
					attribute.IsFoundInTBAttribute = isFoundInTBAttribute;
				}
				// A non-null column default is written as the starting value through
				// SetValuePreserveModifiedFlag; a null default leaves the value untouched.
				object? defValue = attribute.Default;
				if (defValue != null) {
					attribute.SetValuePreserveModifiedFlag(defValue);
				}
				// The position is taken before adding, so the map entry and the list slot match;
				// the third column, for example, gets index 2.
				int index = this.list.Count;
				this.infos.NameToIndex.Add(attribute.Name, index);
				// Only the first geometry column is recorded; later ones stay in the list but
				// never become GeometryIndex.
				if (attribute.Type == DataType.Geometry && infos.GeometryIndex == -1) {
					infos.GeometryIndex = index;
				}
				this.list.Add(attribute);
			}

			// Key resolution runs in this order: the metadata key, then the first unique
			// constraint over exactly one non-nullable column, then the row-id pseudo attribute,
			// and for views FID and then ID.
			TableMetaData metaData = new TableMetaData(this.infos.Table);
			string primaryKeyName = metaData.GetPrimaryKeyName();
			if (string.IsNullOrEmpty(primaryKeyName)) {
				//no primary key -> take first stable unique attribute
				foreach (KeyValuePair<string, IList<IAttribute>> constraint in iTable.UniqueConstraints) {
					// A multi-column constraint, or one on a nullable column, is passed over
					// because it does not pin a row to one non-null value.
					if (constraint.Value.Count == 1 && !constraint.Value[0].Nullable) {
						primaryKeyName = constraint.Value[0].Name;
						break;
					}
				}

				if (string.IsNullOrEmpty((string?)primaryKeyName)) {
					// The pseudo attribute is appended after all schema columns, so it takes the
					// last position and has no caption, description or unit.
					IAttribute? iPrimaryKeyPseudo = iTable.GetRowIdPseudoAttribute();
					if (iPrimaryKeyPseudo != null) {
						Attribute primaryKeyPseudo = new Attribute(infos.Table, iPrimaryKeyPseudo, null, null, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Unknown);
						this.infos.NameToIndex.Add(primaryKeyPseudo.Name, this.list.Count);
						this.list.Add(primaryKeyPseudo);
						primaryKeyName = primaryKeyPseudo.Name;
					}
				}
			}

			//if no primary key until now -> search for FID or ID to consider primary key
			if (iTable.IsView && string.IsNullOrEmpty((string?)primaryKeyName)) {
				// Views that still have no key fall back to a column named FID, then ID, looked up
				// in the map with these exact spellings.
				if (this.infos.NameToIndex.ContainsKey("FID")) {
					primaryKeyName = "FID";
				}
				else if (this.infos.NameToIndex.ContainsKey("ID")) {
					primaryKeyName = "ID";
				}
			}

			// A null name leaves PrimaryKeyIndex at -1. Any other name must be a loaded column, or
			// PrimaryKeyNotFoundException is thrown, unless the list is empty.
			if (primaryKeyName != null) {
                int pkIndex;
				if (this.infos.NameToIndex.TryGetValue(primaryKeyName, out pkIndex)) {
					this.infos.PrimaryKeyIndex = pkIndex;
				}
				else if (this.list.Count != 0) {
					throw new PrimaryKeyNotFoundException(iTable.Name);
				}
			}

			// Drops spare capacity now that the list is complete.
			this.list.TrimExcess();
		}

		/// <summary>
		/// Adds a column under the invariant upper-case name and returns null instead of throwing
		/// when a column of that name already exists.
		/// </summary>
		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, bool primaryKey) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			// Checked before anything else, so asking for a second primary key throws without
			// adding the column.
			if (primaryKey && this.infos.PrimaryKeyIndex != -1) {
				throw new InvalidOperationException("Primary key already defined");
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type);
			// Goes through the IList Add, which creates the column in the database when the table
			// exists and then records it in memory.
			Add((object)column);

			// IndexOf runs after the add, so it sees the last slot that AddSimple just assigned.
			if (primaryKey) {
				this.infos.PrimaryKeyIndex = IndexOf(column);
			}

			return column;
		}

		/// <summary>
		/// Same steps as the overload without length; the column is created non-nullable when it is
		/// the primary key and nullable otherwise, with no default.
		/// </summary>
		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, int length, bool primaryKey) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			if (primaryKey && this.infos.PrimaryKeyIndex != -1) {
				throw new InvalidOperationException("Primary key already defined");
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type, length, !primaryKey, null);
			Add(column);

			if (primaryKey) {
				this.infos.PrimaryKeyIndex = IndexOf(column);
			}

			return column;
		}

		/// <summary>
		/// Plain variant: no key check, a duplicate name gives null, and Add(object) handles the
		/// database create.
		/// </summary>
		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type);
			Add(column);

			return column;
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, int length) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type, length);
			Add(column);

			return column;
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, int length, bool nullable, [CanBeNull] object defaultValue) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type, length, nullable, defaultValue);
			Add(column);

			return column;
		}

		/// <summary>
		/// Forwards with length 0 and a null default to the overload below.
		/// </summary>
		[CanBeNull]
		public Attribute Add([NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, UnitSupport.MeasuringUnitType measuringUnitType, DataType type, bool nullable) {
			return Add(name, caption, description, measuringUnitType, type, 0, nullable, null);
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, UnitSupport.MeasuringUnitType measuringUnitType, DataType type, int length, bool nullable, [CanBeNull] object defaultValue = null) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, caption, description, measuringUnitType, type, length, nullable, defaultValue);
			Add(column);

			return column;
		}

		/// <summary>
		/// Numeric variant: precision and scale go to the Attribute constructor, and the remaining
		/// steps match the overloads above.
		/// </summary>
		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, int precision, int scale) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type, precision, scale);
			Add(column);

			return column;
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, int precision, int scale, bool nullable, [CanBeNull] object defaultValue) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type, precision, scale, nullable, defaultValue);
			Add(column);

			return column;
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, UnitSupport.MeasuringUnitType unitType, DataType type, int precision, int scale, bool nullable, [CanBeNull] object defaultValue = null) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, caption, description, unitType, type, precision, scale, nullable, defaultValue);
			Add(column);

			return column;
		}

		/// <summary>
		/// Takes a concrete MeasuringUnit instead of only a unit type; otherwise it follows the
		/// overload above.
		/// </summary>
		[CanBeNull]
		public Attribute Add([NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, UnitSupport.MeasuringUnit unit, DataType type, int precision, int scale, bool nullable, [CanBeNull] object defaultValue) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, caption, description, unit, type, precision, scale, nullable, defaultValue);
			Add(column);

			return column;
		}
		[CanBeNull]
		public Attribute Add([NotNull] string name, DataType type, bool nullable, [CanBeNull] object defaultValue) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, type, nullable, defaultValue);
			Add(column);

			return column;
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, UnitSupport.MeasuringUnitType unitType, DataType type, bool nullable, [CanBeNull] object defaultValue) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, caption, description, unitType, type, nullable, defaultValue);
			Add(column);

			return column;
		}

		[CanBeNull]
		public Attribute Add([NotNull] string name, [CanBeNull] string caption, [CanBeNull] string description, UnitSupport.MeasuringUnit unit, DataType type, bool nullable, [CanBeNull] object defaultValue) {
			if (name == null) {
				throw new ArgumentNullException(nameof(name));
			}

			string upperCaseName = name.ToUpper(CultureInfo.InvariantCulture);
			if (Contains(upperCaseName)) {
				return null;
			}

			Attribute column = new Attribute(infos.Table, upperCaseName, caption, description, unit, type, nullable, defaultValue);
			Add(column);

			return column;
		}

		/// <summary>
		/// Builds a separate collection of the columns with one data type, in original order, with
		/// positions renumbered from 0; the Attribute objects are the same instances, not copies.
		/// </summary>
		[NotNull]
		public Attributes GetAttributes(DataType type) {
			AttributesInfo infos = new AttributesInfo(this.infos.Table);
			List<Attribute> matchingAttributes = new List<Attribute>();
			for (int i = 0; i < this.list.Count; i++) {
				Attribute attribute = this.list[i];
				if (attribute.Type == type) {
					int index = matchingAttributes.Count;
					infos.NameToIndex.Add(attribute.Name, index);
					matchingAttributes.Add(attribute);
					// The key carries over only if its column has the requested type; a key at old
					// position 3 with two matching columns before it becomes position 2.
					if (i == this.infos.PrimaryKeyIndex) {
						infos.PrimaryKeyIndex = index;
					}
					// The geometry position is kept only when filtering for geometry and this
					// column is the recorded first geometry.
					if (type == DataType.Geometry && i == this.infos.GeometryIndex) { //Should have only ONE geometry
						infos.GeometryIndex = index;
					}
				}
			}

			// Wraps the new lookup and list directly, so the result shares no lookup object with
			// this collection.
			return new Attributes(infos, matchingAttributes);
		}

		/// <summary>
		/// A position with no column counts as null, as does a column whose value is DB null.
		/// </summary>
		public bool IsDBNull(int index) {
			Attribute? attribute = this[index];
            return attribute == null || attribute.IsDBNull;
		}

		/// <summary>
		/// Same rule by name: an unknown column name returns true instead of throwing.
		/// </summary>
		public bool IsDBNull([NotNull] string name) {
            Attribute? attribute = this[name];
			return attribute == null || attribute.IsDBNull;
		}
		#endregion

		#region ToString()
		/// <summary>
		/// Builds a comma-separated column list: key first, then geometry columns unless the table
		/// is an attribute table, then the rest in list order. For [NAME, GEOM, FID] with FID as
		/// key this gives FID,GEOM,NAME, or FID,NAME for an attribute table.
		/// </summary>
		[NotNull]
		public override string ToString() {
			// Presized at eight characters per column as an estimate; the builder grows when names
			// are longer.
			System.Text.StringBuilder retVal = new System.Text.StringBuilder(this.list.Count * 8);
			Attribute primaryKey = PrimaryKey;
			if (primaryKey != null) {
				retVal.Append(primaryKey.Name);
			}

			//Don't add the geometry column for attribute table
			if (!this.infos.Table.IsAttributeTable) {
				foreach (Attribute attr in this.list) {
					if (attr.Type == DataType.Geometry) {
						if (retVal.Length > 0) retVal.Append(",");
						retVal.Append(attr.Name);
					}
				}
			}
			foreach (Attribute attr in this.list) {
				// The key is compared by reference so it appears once; geometry was handled by the
				// first loop, and row-id columns are left out entirely.
				if (attr != primaryKey && attr.Type != DataType.Geometry && attr.Type != DataType.RowID) {
					if (retVal.Length > 0) retVal.Append(",");
					retVal.Append(attr.Name);
				}
			}
			return retVal.ToString();
		}
		#endregion

		#region Exposed Methods (modifying column list - dynamic)
		/// <summary>
		/// Records an attribute in memory only, with no database call. It throws when Contains
		/// finds the name already and returns the new position, which equals the old Count.
		/// </summary>
		public int AddSimple([NotNull] Attribute attribute) {
			if (Contains(attribute)) {
				throw new ArgumentOutOfRangeException(nameof(attribute));
			}
			int index = this.list.Count;
			// The new entry goes into a copy of the lookup, which is swapped in only after the
			// list gains the attribute, so map and list change together.
			AttributesInfo newInfos = new AttributesInfo(this.infos);
			newInfos.NameToIndex.Add(attribute.Name, index);
			// Sets the geometry position only if none was recorded, so the first geometry column
			// added is the one kept.
			if (attribute.Type == DataType.Geometry && this.infos.GeometryIndex == -1) {
				newInfos.GeometryIndex = index;
			}
			this.list.Add(attribute);
			this.infos = newInfos;

			return index;
		}

		/// <summary>
		/// Checks the key rule before adding, then marks the returned position as key on the lookup
		/// that AddSimple just installed.
		/// </summary>
		public int AddSimple([NotNull] Attribute attribute, bool primaryKey) {
			if (primaryKey && this.infos.PrimaryKeyIndex != -1) {
				throw new InvalidOperationException("Primary key already defined");
			}

			int index = AddSimple(attribute);
			if (primaryKey) {
				this.infos.PrimaryKeyIndex = index;
			}
			return index;
		}

		/// <summary>
		/// Removes an attribute from memory only, moving every later position down by one in the
		/// map and in the key and geometry positions; throws when the name is not in the lookup.
		/// </summary>
		public void RemoveSimple([NotNull] Attribute attribute) {
			int index = IndexOf(attribute);
			if (index == -1) {
				throw new ArgumentOutOfRangeException(nameof(attribute));
			}
			AttributesInfo newInfos = new AttributesInfo(this.infos);
			newInfos.NameToIndex.Remove(attribute.Name);
			// Removing the key clears it, and removing a column before it moves the key one slot
			// left, so removing position 1 with the key at 3 leaves it at 2.
			if (index <= newInfos.PrimaryKeyIndex) {
				if (index == newInfos.PrimaryKeyIndex) {
					newInfos.PrimaryKeyIndex = -1;
				}
				else {
					newInfos.PrimaryKeyIndex--;
				}
			}
			// Removing the recorded geometry searches later columns for the next one: in [FID,
			// NAME, GEOM, GEOM2], removing GEOM at 2 finds GEOM2 at 3 and stores 2, its position
			// after removal.
			if (index <= newInfos.GeometryIndex) {
				if (index == newInfos.GeometryIndex) {
					newInfos.GeometryIndex = -1;
					for (int i = index + 1; i < this.list.Count; i++) {
						if (this.list[i].Type == DataType.Geometry) {
							newInfos.GeometryIndex = i - 1;
							break;
						}
					}
				}
				else {
					newInfos.GeometryIndex--;
				}
			}
			//All indices starting from removed one -1
            for (int i = index + 1; i < this.list.Count; i++) {
				// Runs before RemoveAt, so list[i] still holds the columns whose positions drop by
				// one.
				newInfos.NameToIndex[this.list[i].Name] = i - 1;
			}
			this.list.RemoveAt(index);
			this.infos = newInfos;
		}

		/// <summary>
		/// Empties the list and installs a fresh lookup for the same table; nothing is dropped on
		/// the database.
		/// </summary>
		public void ClearSimple() {
			this.infos = new AttributesInfo(this.infos.Table);
			this.list.Clear();
		}
		#endregion

		#region IList members
		/// <summary>
		/// Validates type and duplicates, creates the column on the database when the table already
		/// exists, then records it with AddSimple. If the database create throws, the list is left
		/// unchanged.
		/// </summary>
		public int Add([NotNull] object value) {
			if (value == null) {
				throw new ArgumentNullException(nameof(value));
			}
			Attribute attribute = value as Attribute;
			if (null == attribute) {
				throw new ArgumentException(@"value is not of type Attribute", nameof(value));
			}
			if (Contains(attribute) ) {
				throw new ArgumentOutOfRangeException(nameof(value));
			}
			Table table = this.infos.Table;
			if (table.Exists()) {
				attribute.Create(table.Connection);
			}
			int index = AddSimple(attribute);
			return index;
		}

		/// <summary>
		/// Requires a TBConnection even when only the in-memory list is cleared; for an existing
		/// table each column is removed, and dropped, through RemoveAt.
		/// </summary>
		public void Clear() {
			Table table = this.infos.Table;
			TBConnection? connection = table.Connection as TBConnection;
			if (connection == null) {
				throw new InvalidOperationException("Connection is not a TBConnection");
			}
			if (table.Exists()) {
                // Walks from the last position down so each RemoveAt index stays valid while the
                // list shrinks.
                for (int i = this.list.Count - 1; i >= 0; i--) {
					RemoveAt(i);
				}
			}
			else {
			// The table is not on the database, so the list is cleared in memory only.
			ClearSimple();
		}
		}

		/// <summary>
		/// Anything that is not an Attribute is reported as absent instead of throwing.
		/// </summary>
		public bool Contains([CanBeNull] object value) {
			Attribute? attribute = value as Attribute;
			return null != attribute && Contains(attribute);
		}

		/// <summary>
		/// A value that is not an Attribute gives -1, like an unknown column.
		/// </summary>
		public int IndexOf([CanBeNull] object value) {
			Attribute? attribute = value as Attribute;
			if (null == attribute) {
				return -1;
			}
			return IndexOf(attribute);
		}

		/// <summary>
		/// Positions follow column order, so insertion at an arbitrary index is rejected; use Add
		/// instead.
		/// </summary>
		[Obsolete("Use Add() instead.", true)]
		void IList.Insert(int index, [CanBeNull] object value) {
			throw new NotSupportedException();
		}

		public bool IsFixedSize {
			get { return false; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Drops the column on the database first when the table exists, then removes it from
		/// memory with RemoveSimple, which throws when the name is not in the lookup.
		/// </summary>
		public void Remove([NotNull] object value) {
			if (value == null) {
				throw new ArgumentNullException(nameof(value));
			}
			Attribute? attribute = value as Attribute;
			if (null == attribute) {
				throw new ArgumentException(@"value is not of type Attribute", nameof(value));
			}
			Table table = this.infos.Table;
			if (table.Exists()) {
				attribute.Drop(table.Connection);
			}
			RemoveSimple(attribute);
		}

		/// <summary>
		/// Checks the position itself, so a bad index throws ArgumentOutOfRangeException before any
		/// database call.
		/// </summary>
		public void RemoveAt(int index) {
				if (index < 0 || index >= this.list.Count) {
					throw new ArgumentOutOfRangeException(nameof(index));
				}
			Remove(this.list[index]);
		}
		#endregion

		#region ICollection
		/// <summary>
		/// Non-generic access throws on a bad index, unlike the typed indexer that returns null;
		/// setting is not supported.
		/// </summary>
		object IList.this[int index] {
			get {
				return this.list[index];
			}
			set {
				throw new NotImplementedException("Setter is not supported");
			}
		}

		/// <summary>
		/// Writes the attributes in list order from index onward; Array.SetValue throws if the
		/// array is too short or of an incompatible type.
		/// </summary>
		public void CopyTo([NotNull] Array array, int index) {
			if (array == null) {
				throw new ArgumentNullException(nameof(array));
			}
			foreach (Attribute attribute in this.list) {
					array.SetValue(attribute, index++);
				}
			}

		public int Count {
			get { return this.list.Count; }
		}

		public bool IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// The collection itself is the lock object, and IsSynchronized is false, so callers must
		/// do their own locking.
		/// </summary>
		public object SyncRoot {
			get { return this; }
		}

		#endregion

		#region IEnumerable Members
		[NotNull]
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// Enumerates the list directly, so adding or removing columns inside a foreach makes the
		/// List enumerator throw InvalidOperationException; the Modified setter uses this
		/// enumerator too.
		/// </summary>
		public IEnumerator<Attribute> GetEnumerator() {
			return list.GetEnumerator();
		}
		#endregion
	}
}
