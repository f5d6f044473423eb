using System;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Links one attribute feature class to the point or line feature class of its owning utility;
    /// GeometryType selects which of the two.
    /// </summary>
    [DebuggerDisplay("UtilityID: {UtilityID}, AttrFC: {AttrFeatureClass.Name}, GeomFC: {GeomFeatureClass.Name}, GeomType: {GeometryType}")]
	[Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
	[Field(ATTR_UTIL_ID, typeof(long))]
	[Field(ATTR_F_CLASS_ID_ATTR, typeof(long), HasIndex = true, IndexIsUnique = true)]
	[Field(ATTR_MAX_CONNECTED, typeof(int))]
	[Field(ATTR_GEOMETRY_TYPE, typeof(string), HasIndex = true, IndexIsUnique = false)]
	public class UtilityEntity : MetaDataEntry
	{
		internal const string ATTR_ID = "ID";
		internal const string ATTR_UTIL_ID = "UTIL_ID";
		internal const string ATTR_F_CLASS_ID_ATTR = "F_CLASS_ID_ATTR";
		internal const string ATTR_MAX_CONNECTED = "MAX_CONNECTED";
		internal const string ATTR_GEOMETRY_TYPE = "GEOMETRY_TYPE";

		/// <summary>
		/// Needed to resolve the utility, feature classes and relations; the internal constructor
		/// stores it without a null check.
		/// </summary>
		private readonly TBConnection _tbConnection;
		private FeatureClass _attributeFClass;
		private FeatureClass _geometryFClass;

		/// <summary>
		/// Constructor for utility entity.
		/// </summary>
		/// <remarks>
		/// This constructor exists for internal usage only, as it does not set values
		/// that are necessary for a fully constructed entity (and for it to be inserted
		/// successfully into the dictionary). Use the public constructor instead.
		/// </remarks>
		internal UtilityEntity([NotNull] TBConnection connection)
		{
			// Only the connection is set here, so UtilityID, AttrFeatureClassID and GeometryType
			// must be assigned before the entry is inserted.
			_tbConnection = connection;
		}

		/// <summary>
		/// Constructs new UtilityEntity for the given connection with the given identification values
		/// </summary>
		/// <param name="connection">Connection for which the entity will be constructed.</param>
		/// <param name="utilityID">The unique ID of the (owning) utility including this entity</param>
		/// <param name="attributeFClassID">The unique id of the attribute feature class of this entity</param>
		/// <param name="geometryType">The geometry type with which an entity links attributes and geometry</param>
		public UtilityEntity([NotNull] TBConnection connection, long utilityID, long attributeFClassID, FeatureClassType geometryType)
			: this(connection)
		{
			UtilityID = utilityID;
			AttrFeatureClassID = attributeFClassID;
			GeometryType = geometryType;
		}

		/// <summary>The unique id of the utility dictionary entry.</summary>
		public long ID
		{
			get { return GetValueType<long>(ATTR_ID, -1); }
		}

		/// <summary>
		/// The unique id of the Utility the dictionary entry belongs to.
		/// </summary>
		[AttributeValidationRule("TB_UTIL_DICTIONARY", "UTIL_ID")]
		public long UtilityID
		{
			get { return GetValueType<long>(ATTR_UTIL_ID, -1); }
			set { this[ATTR_UTIL_ID] = value; }
		}

		/// <summary>
		/// The Utility this dictionary entry belongs to.
		/// </summary>
		public Utility Utility
		{
			get { return _tbConnection.Utilities[UtilityID]; }
		}

		/// <summary>
		/// The unique id of the attribute feature class this dictionary entry refers to.
		/// </summary>
		[AttributeValidationRule("TB_UTIL_DICTIONARY", "F_CLASS_ID_ATTR")]
		public long AttrFeatureClassID
		{
			get { return GetValueType<long>(ATTR_F_CLASS_ID_ATTR, -1); }
			set
			{
				this[ATTR_F_CLASS_ID_ATTR] = value;
				// Clears the cached feature class so the next read of AttrFeatureClass resolves
				// the new id.
				_attributeFClass = null;
			}
		}

		/// <summary>
		/// The attribute feature class this dictionary entry refers to.
		/// </summary>
		public FeatureClass AttrFeatureClass
		{
			get
			{
				if (_attributeFClass == null)
				{
					// Resolved lazily and cached; a null lookup result is not cached, so it is
					// retried on every read.
					_attributeFClass = _tbConnection.FeatureClasses[AttrFeatureClassID];
				}
				return _attributeFClass;
			}
		}

		
		/// <summary>
		/// The unique id of the geometry feature class this dictionary entry is 
		/// connected to using the <see cref="GeometryType"/>
		/// </summary>
		public long GeomFeatureClassID
		{
			get
			{
				// Only Point and LineString map to a utility geometry class; any other stored type
				// throws here.
				switch (GeometryType)
				{
					case FeatureClassType.Point:
						return Utility.PointFeatureClassID;
					case FeatureClassType.LineString:
						return Utility.LineFeatureClassID;
					default:
						throw new WrongFeatureClassTypeException();
				}
			}
		}

		/// <summary>
		/// The geometry feature class this dictionary entry is connected to
		/// using the <see cref="GeometryType"/>
		/// </summary>
		[BlameCallerForException(typeof(WrongFeatureClassTypeException))]
		public FeatureClass GeomFeatureClass
		{
			get
			{
				if (_geometryFClass == null)
				{
					// The cache is never cleared when GeometryType or UtilityID changes, so the
					// first resolved class stays in use.
					_geometryFClass = _tbConnection.FeatureClasses[GeomFeatureClassID];
				}
				return _geometryFClass;
			}
		}

		/// <summary>
		/// The geometry type this dictionary entry uses to connect attributes to geometries.
		/// </summary>
		public FeatureClassType GeometryType
		{
			// Stored as the string form of the type; the setter below only ever writes Point or
			// LineString.
			get { return FeatureClass.GetFeatureClassType(GetObject<string>(ATTR_GEOMETRY_TYPE)); }
			set
			{
				switch (value)
				{
					case FeatureClassType.Point:
					case FeatureClassType.LineString:
						this[ATTR_GEOMETRY_TYPE] = FeatureClass.GetFeatureClassType(value);
						break;
					default:
						throw new WrongFeatureClassTypeException();
				}
			}
		}

		/// <summary>
		/// The maximum number of connected features of one point with the same FID_ATTR.
		/// </summary>
		[AttributeValidationRule("TB_UTIL_DICTIONARY", "MAX_CONNECTED")]
		public int MaxConnected
		{
			// Returns -1 when the column holds no value.
			get { return GetValueType<int>(ATTR_MAX_CONNECTED, -1); }
			set { this[ATTR_MAX_CONNECTED] = value; }
		}

		public TBConnection TBConnection
		{
			get { return _tbConnection; }
		}

		/// <inheritdoc />
		protected internal override void OnInserting()
		{
			// Inserting needs the utility and its topology because OnInserted wires relations and
			// topology splits through them.
			var util = Utility;
			if (util == null)
			{
				throw new ArgumentException("entity has no Utility");
			}
			if (util.Topology == null)
			{
				throw new ArgumentException("entity.Utility has no Topology");
			}
			// An attribute feature class may appear only once in a utility's dictionary; the field
			// index also makes it unique across all entries.
			foreach (UtilityEntity uiEntry in util.Dictionary)
			{
				if (AttrFeatureClassID == uiEntry.AttrFeatureClassID)
				{
					throw new ArgumentException(String.Format("Entity with feature class id {0} already exists", AttrFeatureClassID));
				}
			}
		}
		
		/// <inheritdoc />
		protected internal override void OnInserted()
		{
			// Creates the relation from the geometry class's FID_ATTR to the attribute class, then
			// reloads the geometry attributes so the new relation is seen.
			_tbConnection.Relations.Add(GeomFeatureClass.Name, "FID_ATTR", AttrFeatureClass.Name, "D");
			GeomFeatureClass.Attributes.Load();

			foreach (FeatureClass fc in Utility.Topology.BaseClasses)
			{
				if (fc.ID == GeomFeatureClassID)
				{
					TopologyDef topol = Utility.Topology.TopologyDefs[fc];
					// The first entry on this geometry class turns on splitting by F_CLASS_ID_ATTR
					// and relabels every existing split with this attribute class.
					if (topol.SplitAttributeName == null)
					{
						topol.SplitAttributeName = ATTR_F_CLASS_ID_ATTR;
						topol.Update();
						foreach (TopologyFcSplit gc in topol.TopologyFcSplitList)
						{
							// Invariant culture keeps the id text identical to the comparisons in
							// OnInserted and OnDeleted, e.g. 1234 always as "1234".
							gc.AttributeValue = AttrFeatureClassID.ToString(CultureInfo.InvariantCulture);
							gc.Caption = AttrFeatureClass.Caption;
							gc.Update();
						}
					}
					else
					{
						TopologyFcSplit existingsplitter = null;
						foreach (TopologyFcSplit gc in topol.TopologyFcSplitList)
						{
							if (string.Equals(gc.AttributeValue, AttrFeatureClassID.ToString(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase))
							{
								existingsplitter = gc;
								break;
							}
						}
						// Adding a split also adds a matrix pair from it to every split of each
						// other base class in the topology.
						if (existingsplitter == null)
						{
							TopologyFcSplit splitter = new TopologyFcSplit();
							splitter.AttributeValue = AttrFeatureClassID.ToString(CultureInfo.InvariantCulture);
							splitter.Caption = AttrFeatureClass.Caption;
							topol.TopologyFcSplitList.Add(splitter);

							foreach (FeatureClass fGC in Utility.Topology.BaseClasses)
							{
								if (fGC.ID != GeomFeatureClassID)
								{
									TopologyDef resttopol = Utility.Topology.TopologyDefs[fGC];
									foreach (TopologyFcSplit y in resttopol.TopologyFcSplitList)
									{
										Utility.Topology.TopologyMatrix.Add(new TopologyMatrix(splitter, y));
									}
								}
							}
						}
					}
				}
			}
		}

		/// <inheritdoc />
		protected internal override void OnDeleting()
		{
			var util = Utility;
			if (util == null)
			{
				throw new ArgumentException("entity has no Utility");
			}
			if (util.Topology == null)
			{
				throw new ArgumentException("entity.Utility has no Topology");
			}
		}

		/// <inheritdoc />
		protected internal override void OnDeleted()
		{
			// The relation is looked up by the attribute class's first primary key column, or by
			// an empty name when it has none.
			var relation = _tbConnection.Relations[GeomFeatureClass.Name, "FID_ATTR", AttrFeatureClass.Name,
			                                       AttrFeatureClass.ITable.PrimaryKey.Count > 0
			                                       	? AttrFeatureClass.ITable.PrimaryKey[0].Name
			                                       	: string.Empty];
			if (relation != null)
			{
				_tbConnection.Relations.Remove(relation);
			}
			foreach (FeatureClass fc in Utility.Topology.BaseClasses)
			{
				if (fc.ID == GeomFeatureClassID)
				{
					var topol = Utility.Topology.TopologyDefs[fc];
					// Nothing to undo when splitting was never enabled for this geometry class.
					if (topol.SplitAttributeName == null)
					{
						break;
					}
					// Removing the last split would leave the class without one, so it is reset to
					// the unsplit state and splitting is turned off instead.
					if (topol.TopologyFcSplitList.Count == 1)
					{
						foreach (TopologyFcSplit gc in topol.TopologyFcSplitList)
						{
							if (String.Equals(gc.AttributeValue, AttrFeatureClassID.ToString(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase))
							{
								gc.AttributeValue = null;
								gc.Caption = fc.Caption;
								gc.Update();
								topol.SplitAttributeName = null;
								topol.Update();
							}
						}
					}
					else
					{
						foreach (TopologyFcSplit gc in topol.TopologyFcSplitList)
						{
							if (String.Equals(gc.AttributeValue, AttrFeatureClassID.ToString(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase))
							{
								var tml = Utility.Topology.TopologyMatrix;
								// Walks backwards so RemoveAt does not shift entries not yet
								// visited; drops every matrix pair that starts or ends at this
								// split.
								for (int x = tml.Count - 1; x >= 0; x--)
								{
									var ft = tml[x];
									if (ft.FromId != gc.ID.Value
										&& ft.ToId != gc.ID.Value)
										continue;
									tml.RemoveAt(x);
								}
								gc.Remove();
								break;
							}
						}											
					}
				}
			}
		}
	}
}
