/*
 * Represents one topology metadata row; its fields are declared by the Field attributes on the
 * class and read and written through the base entry's typed getters and indexer. Besides its own
 * tolerances and flags, it owns four child lists. The definition list is created in the
 * constructor, while the matrix entries, network search conditions and templates are created on
 * first access. After the topology is inserted, OnInserted passes every child already held to its
 * list's Insert. Before deletion, OnDeleting clears the children, starting with templates and
 * ending with definitions. Two nested comparers sort by name or caption, and equality uses the
 * stored ID together with the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    [DebuggerDisplay("ID = {ID}, Type = {Type}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true,
        IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_CAPTION, typeof(string))]
    [Field(ATTR_TYPE, typeof(char))]
    [Field(ATTR_POINT_SNAP, typeof(double))]
    [Field(ATTR_SPATIAL_TOLERANCE, typeof(double))]
    [Field(ATTR_ARC_LINEARIZE, typeof(double))]
    [Field(ATTR_AREA_MODIFICATION_TOLERANCE, typeof(double))]
    [Field(ATTR_POLY_LINEARIZE, typeof(double))]
    [Field(ATTR_INITIALIZED, typeof(bool))]
    [Field(ATTR_DEFAULT_FLOW, typeof(LogicalTopology.Flow))]
    public class Topology : MetaDataEntry, IEquatable<Topology>
    {
        /// <summary>
        /// Column keys shared by the Field attributes above and by every getter and setter below;
        /// changing one changes both the declared field and the value the matching property reads.
        /// </summary>
        public const String ATTR_ID = "ID";
        public const String ATTR_NAME = "NAME";
        public const String ATTR_CAPTION = "CAPTION";
        public const String ATTR_TYPE = "TYPE";
        public const String ATTR_POINT_SNAP = "POINT_SNAP";
        public const String ATTR_SPATIAL_TOLERANCE = "SPATIAL_TOLERANCE";
        public const String ATTR_ARC_LINEARIZE = "ARC_LINEARIZE";
        public const String ATTR_AREA_MODIFICATION_TOLERANCE = "AREA_MODIFICATION_TOLERANCE";
        public const String ATTR_POLY_LINEARIZE = "POLY_LINEARIZE";
        public const String ATTR_INITIALIZED = "INITIALIZED";
        public const String ATTR_DEFAULT_FLOW = "DEFAULT_FLOW";

        /// <summary>
        /// Connection given to the constructor; FeatureClasses looks feature classes up through it,
        /// InitializedOnDb runs its SQL on it, and Equals compares it.
        /// </summary>
        private TBConnection _connection;
        private TopologyDefList _topologyDefs;
        /// <summary>
        /// These three lists stay null until their property is first read, which lets OnInserted
        /// skip any list that was never created.
        /// </summary>
        private TopologyMatrixList _topologyMatrix;
        private NetworkSearchConditionList _conditions;
        private NetworkSearchTemplateList _templates;

        #region Comparers

        #region Comparer "Name"

        public class NameComparer : IComparer<Topology>
        {
            #region Implementation of IComparer<Topology>

            /// <summary>
            /// Orders null before any topology and treats two nulls as equal, then compares names
            /// with the current culture, so the resulting order can differ between cultures.
            /// </summary>
            public int Compare(Topology x, Topology y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;

                    return -1;
                }

                if (y == null)
                    return 1;

                return String.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
            }

            #endregion
        }

        #endregion

        #region Comparer "Caption"

        public class CaptionComparer : IComparer<Topology>
        {
            #region Implementation of IComparer<Topology>

            /// <summary>
            /// Same null handling as NameComparer, applied to captions.
            /// </summary>
            public int Compare(Topology x, Topology y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;

                    return -1;
                }

                if (y == null)
                    return 1;

                return String.Compare(x.Caption, y.Caption, StringComparison.CurrentCulture);
            }

            #endregion
        }

        #endregion

        #endregion

        #region Constructor

        public Topology(TBConnection connection)
        {
            _connection = connection;
            // Created here rather than on first read, unlike the other child lists, so OnInserted
            // can walk it without a null check.
            _topologyDefs = new TopologyDefList(this);
        }

        #endregion

        #region Properties

        public TBConnection Connection
        {
            get { return _connection; }
        }

        public Int64 ID
        {
            // Returns Int32.MinValue when the ID field holds no value.
            get { return GetValueType<Int64>(ATTR_ID, Int32.MinValue); }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "NAME")]
        [ValidationFactory(ValidationTarget.Topology)]
        public String Name
        {
            get { return GetObject<String>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "CAPTION")]
        public String Caption
        {
            get { return GetObject<String>(ATTR_CAPTION); }
            // Assigning null stores the current Name instead, so Caption falls back to Name; if
            // Name is null too, null is stored.
            set { this[ATTR_CAPTION] = value ?? Name; }
        }

        public TopologyType Type
        {
            get
            {
                // A missing character becomes a space, which GetTopologyType maps to Unknown, as
                // it does any character other than 'A' or 'L'.
                var chrTopologyType = GetValueType<Char>(ATTR_TYPE, ' ');
                return GetTopologyType(chrTopologyType);
            }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "POINT_SNAP")]
        [RangeDoubleValidationRule(0, Double.MaxValue, ErrorMessageKey = "ErrorPointSnapMustBePositive")]
        public virtual double PointSnap
        {
            get { return GetValueType<Double>(ATTR_POINT_SNAP, 0.0); }
            set { this[ATTR_POINT_SNAP] = value; }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "SPATIAL_TOLERANCE")]
        public double SpatialTolerance
        {
            get { return GetValueType<Double>(ATTR_SPATIAL_TOLERANCE, 0); }
            set { this[ATTR_SPATIAL_TOLERANCE] = value; }
        }

        [RangeDoubleValidationRule(0, Double.MaxValue, ErrorMessageKey = "ErrorArcLinearizeMustBePositive")]
        [AttributeValidationRule("TB_TOPOLOGY", "ARC_LINEARIZE")]
        public double ArcLinearize
        {
            get { return GetValueType<Double>(ATTR_ARC_LINEARIZE, 0); }
            set { this[ATTR_ARC_LINEARIZE] = value; }
        }

        [RangeDoubleValidationRule(0, Double.MaxValue, ErrorMessageKey = "ErrorAreaModificationToleranceMustBePositive")]
        [AttributeValidationRule("TB_TOPOLOGY", "AREA_MODIFICATION_TOLERANCE")]
        public virtual double AreaModificationTolerance
        {
            // Unlike the other tolerances, this one reports 1.0 when the field is empty;
            // IsAreaModificationToleranceNullInDB tells that default apart from a stored 1.0.
            get { return GetValueType(ATTR_AREA_MODIFICATION_TOLERANCE, 1.0); }
            set { this[ATTR_AREA_MODIFICATION_TOLERANCE] = value; }
        }

        public virtual bool IsAreaModificationToleranceNullInDB
        {
            // Reads the raw nullable value, so it is true whenever the field is empty, even though
            // AreaModificationTolerance then reports 1.0.
            get { return !GetNullable<Double>(ATTR_AREA_MODIFICATION_TOLERANCE).HasValue; }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "POLY_LINEARIZE")]
        public double PolyLinearize
        {
            get { return GetValueType<Double>(ATTR_POLY_LINEARIZE, 0); }
            set { this[ATTR_POLY_LINEARIZE] = value; }
        }

        public TopologyDefList TopologyDefs
        {
            get { return _topologyDefs; }
        }

        public TopologyMatrixList TopologyMatrix
        {
            get
            {
                if (_topologyMatrix == null)
                {
                    _topologyMatrix = new TopologyMatrixList(this);
                }
                return _topologyMatrix;
            }
        }


        /// <summary>
        /// Returns a list of ALL Featureclasses that are part of the topology. This includes
        /// defining and possibly support featureclasses.
        /// </summary>
        public IList<FeatureClass> FeatureClasses
        {
            get
            {
                var result = new List<FeatureClass>();
                // Builds a new list on every call, with one feature class per definition in
                // definition-list order, each looked up by ID on the connection; changing the
                // returned list does not affect the topology.
                foreach (TopologyDef td in _topologyDefs)
                {
                    result.Add(Connection.FeatureClasses[td.FeatureClassID]);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a list of the defining featureclasses of the topology.
        /// </summary>
        public virtual IList<FeatureClass> DefiningFeatureClasses
        {
            // Here every member class counts as defining, so this returns the same contents as
            // FeatureClasses; the property is virtual so a derived type can return a different
            // list.
            get { return FeatureClasses; }
        }

        /// <summary>
        /// Returns a list of support featureclasses
        /// </summary>
        public virtual IList<FeatureClass> SupportFeatureClasses
        {
            // A new empty list each time; virtual so a derived type can return its own.
            get { return new List<FeatureClass>(); }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "INITIALIZED")]
        public bool Initialized
        {
            get { return (GetValueType<bool>(ATTR_INITIALIZED, false)); }
            set { this[ATTR_INITIALIZED] = value; }
        }

        public bool InitializedOnDb
        {
            get
            {
                // Reads the flag directly from TB_TOPOLOGY for this ID instead of from the
                // in-memory field, then copies the result into Initialized so both agree.
                const string sql = "select INITIALIZED from TB_TOPOLOGY where ID=:id";

                object initializedValue = null;
                using (var cmd = new Command(sql, Connection))
                {
                    cmd.Parameters.Add(new DataParameter("id", DbDataType.Int64, ID, ParameterDirection.Input));
                    initializedValue = cmd.ExecuteScalar();
                    // DBNull counts as false; any other value is unboxed as int, and a nonzero
                    // value means initialized.
                    Initialized = (!(initializedValue is DBNull) && ((int)initializedValue != 0));

                    return Initialized;
                }
            }
            set
            {
                // Writes 1 or 0 for this ID; anything other than exactly one affected row throws
                // InvalidOperationException.
                var sql = String.Format("update TB_TOPOLOGY set INITIALIZED=:initialized where ID=:id");

                using (var cmd = new Command(sql, Connection))
                {
                    cmd.Parameters.Add(new DataParameter("initialized", DbDataType.Int32, value ? 1 : 0,
                        ParameterDirection.Input));
                    cmd.Parameters.Add(new DataParameter("id", DbDataType.Int64, ID, ParameterDirection.Input));
                    if (cmd.ExecuteNonQuery() != 1)
                        throw new InvalidOperationException();
                    // The in-memory flag is changed only after the row update succeeded, so it
                    // never runs ahead of the database.
                    Initialized = value;
                }
            }
        }

        /// <summary>
        /// Senseless, use instead
        /// foreach (TopologyDef topoDef in Topology.TopologyDefs)
        /// </summary>
        public ICollection<TopologyDef> PointTopologyDefs
        {
            get { return GetTopologyDefs(TopologyDef.DefTypeEnum.Centroid); }
        }

        /// <summary>
        /// Senseless, use instead
        /// foreach (TopologyDef topoDef in Topology.TopologyDefs)
        /// </summary>
        public ICollection<TopologyDef> LineTopologyDefs
        {
            get { return GetTopologyDefs(TopologyDef.DefTypeEnum.Line); }
        }

        public NetworkSearchConditionList NetworkSearchConditions
        {
            get
            {
                if (_conditions == null)
                {
                    _conditions = new NetworkSearchConditionList(this);
                }
                return _conditions;
            }
        }

        public NetworkSearchTemplateList NetworkSearchTemplates
        {
            get
            {
                if (_templates == null)
                {
                    _templates = new NetworkSearchTemplateList(this);
                }
                return _templates;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Delegates to the TopologyDefs indexer keyed by definition type; PointTopologyDefs and
        /// LineTopologyDefs call it with Centroid and Line.
        /// </summary>
        public ICollection<TopologyDef> GetTopologyDefs(TopologyDef.DefTypeEnum defType)
        {
            return this.TopologyDefs[defType];
        }

        #endregion

        #region Overrides

        public override String ToString()
        {
            return Name;
        }

        #endregion

        #region Methods called from base class

        /// <summary>
        /// Method is called when Topology is inserted into a collection.
        /// Performs the insert operation on the dependant MetaDataEntries
        /// </summary>
        protected internal override void OnInserted()
        {
            // Each child already in a list is handed to that list's Insert, so children collected
            // before this topology was inserted are inserted as well; TopologyDef.OnInserting
            // reads this topology's ID at that point.
            foreach (TopologyDef topoDef in _topologyDefs)
            {
                _topologyDefs.Insert(topoDef);
            }
            // A list that was never read is still null and holds no children, so it is skipped
            // rather than created.
            if (_topologyMatrix != null)
            {
                foreach (TopologyMatrix tm in _topologyMatrix)
                {
                    _topologyMatrix.Insert(tm);
                }
            }
            if (_conditions != null)
            {
                foreach (NetworkSearchCondition cond in _conditions)
                {
                    _conditions.Insert(cond);
                }
            }
            if (_templates != null)
            {
                foreach (NetworkSearchTemplate template in _templates)
                {
                    _templates.Insert(template);
                }
            }
        }

        protected internal override void OnDeleting()
        {
            // Goes through the properties rather than the fields, so any list not yet created is
            // created and then cleared before the topology is deleted.
            NetworkSearchTemplates.Clear();
            NetworkSearchConditions.Clear();
            TopologyMatrix.Clear();
            TopologyDefs.Clear();
        }

        #endregion

        #region Implementation IEquatable<Topology>

        public bool Equals(Topology other)
        {
            if (other == null)
                return false;

            // With a stored ID, two topologies are equal when the IDs match and the connections
            // are equal; without one, only the same instance counts as equal.
            var id = GetNullable<long>(ATTR_ID);
            if (id.HasValue)
            {
                // value comparison
                return id.Value == other.ID && Connection.Equals(other.Connection);
            }

            // reference comparison
            return ReferenceEquals(this, other);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as Topology);
        }

        public override int GetHashCode()
        {
            // Hashes ID, which is Int32.MinValue for every entry without a stored ID, so all such
            // entries share one hash code.
            return ID.GetHashCode();
        }

        #endregion

        #region Field Mapping

        /// <summary>
        /// Maps 'A' to Area and 'L' to Logical; any other character, including the space used for a
        /// missing value, gives Unknown.
        /// </summary>
        internal static TopologyType GetTopologyType(Char chrTopologyType)
        {
            switch (chrTopologyType)
            {
                case 'A':
                    return TopologyType.Area;
                case 'L':
                    return TopologyType.Logical;
                default:
                    return TopologyType.Unknown;
            }
        }

        /// <summary>
        /// Inverse of GetTopologyType: Unknown and any unlisted value give a space, which maps back
        /// to Unknown.
        /// </summary>
        internal static Char GetCharacter(TopologyType type)
        {
            switch (type)
            {
                case TopologyType.Area:
                    return 'A';
                case TopologyType.Logical:
                    return 'L';
            }

            return ' ';
        }

        #endregion
    }
}
