using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Lrs
{
    #region Attribute Documentation
    /// <summary>
    /// Represent the definition of a linear referencing system
    /// </summary>
    [DebuggerDisplay("ID = {ID}, PREFIX = {Prefix}")]
    [Field(Lrs.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(Lrs.ATTR_NAME, typeof(string))]
    [Field(Lrs.ATTR_CAPTION, typeof(string))]
    [Field(Lrs.ATTR_PREFIX, typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(Lrs.ATTR_OFFSET_SYSTEM, typeof(int))]
    #endregion
    public class Lrs : MetaDataEntry
    {
        #region Definitions and Fields

        #region Member Field Constants
        /// <summary>
        /// The database column name that contains the Lrs ID.
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// The database column name that contains the name.
        /// </summary>
        public const string ATTR_NAME = "NAME";
        /// <summary>
        /// The database column name that contains a caption.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";
        /// <summary>
        /// The database column name that contains the prefix.
        /// </summary>
        public const string ATTR_PREFIX = "PREFIX";
        /// <summary>
        /// The offset system used by this lrs.
        /// </summary>
        public const string ATTR_OFFSET_SYSTEM = "OFFSET_SYSTEM";
        #endregion

        /// <summary>
        /// The generic LRS prefix
        /// </summary>
        public const string GENERAL_LRS_PREFIX = "LRS";

        /// <summary>
        /// The underscore sign.
        /// </summary>
        public const string WHITESPACE = "_";

        /// <summary>
        /// The name designator for the axis table name
        /// </summary>
        public const string AXIS_DESIGNATOR = "AXIS";

        /// <summary>
        /// The name designator for the route table name
        /// </summary>
        public const string ROUTE_DESIGNATOR = "ROUTE";

        /// <summary>
        /// The name designator for the routeSegment table name
        /// </summary>
        public const string ROUTE_SEGMENT_DESIGNATOR = "ROUTE_SEGMENT";

        /// <summary>
        /// The name designator for the axisSegment table name
        /// </summary>
        public const string SEGMENT_DESIGNATOR = "SEGMENT";

        /// <summary>
        /// The name designator for the axisAsset table name
        /// </summary>
        public const string ASSET_DESIGNATOR = "ASSET";

        /// <summary>
        /// Every LRS related table has this field.
        /// </summary>
        public const string FID_ATTRIBUTE = "FID";

        private TBConnection connection;
        private LrsFeatureClassList featureClasses;
        #endregion Definitions and Fields

        /// <summary>
        /// Create a new lrs.
        /// </summary>
        /// <param name="connection">The black belt connection</param>
        internal Lrs([NotNull] TBConnection connection)
        {
            // The connection is required because feature class lookups and the child list are
            // reached through it.
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
            // Starts as Undefined so that a new LRS never stores an arbitrary offset system.
            OffsetSystem = OffsetSystem.Undefined;
        }

        /// <summary>
        /// Instantiate a new LRS meta-data instance.
        /// </summary>
        /// <param name="connection">The black belt connection</param>
        /// <param name="prefix">LRS prefix</param>
        public Lrs([NotNull] TBConnection connection, [NotNull] string prefix) : this(connection)
        {
            if (prefix == null)
                throw new ArgumentNullException("prefix");
            // The prefix is written once as read-only, because every derived table name is built
            // from it and must not change afterwards.
            SetReadOnlyValue(ATTR_PREFIX, prefix);
        }

        /// <summary>
        /// Gets the blackBelt-DB Connection
        /// </summary>
        [NotNull]
        public TBConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }

        /// <summary>
        /// Name of the lrs
        /// </summary>
        [NotNull]
        [AttributeValidationRule("TB_LRS", ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>
        /// Gets or sets the caption
        /// </summary>
        [NotNull]
        [AttributeValidationRule("TB_LRS", ATTR_CAPTION)]
        public string Caption
        {
            get { return GetObject<string>(ATTR_CAPTION); }
            set { this[ATTR_CAPTION] = value; }
        }

        /// <summary>
        /// Gets the prefix.
        /// </summary>
        /// <value>The value.</value>
        [NotNull]
        [AttributeValidationRule("TB_LRS", ATTR_PREFIX)]
        public string Prefix
        {
            get { return GetObject<string>(ATTR_PREFIX); }
        }

        /// <summary>
        /// Gets or sets the offset system.
        /// </summary>
        /// <value>The value.</value>
        [AttributeValidationRule("TB_LRS", ATTR_OFFSET_SYSTEM)]
        public OffsetSystem OffsetSystem
        {
            get
            {

                // Stored values that are not defined members of OffsetSystem, including a missing
                // value read as -1, come back as Undefined.
                int result = GetValueType(ATTR_OFFSET_SYSTEM, -1);
                if (Enum.IsDefined(typeof(OffsetSystem), result))
                {
                    return (OffsetSystem)result;
                }
                return OffsetSystem.Undefined;
            }
            // The enum itself is stored here, while LrsFeatureClass stores its enums cast to int.
            set { this[ATTR_OFFSET_SYSTEM] = value; }
        }

        /// <summary>
        /// Gets the list of lrs feature classes.
        /// </summary>
        /// <value>The lrs feature classes.</value>
        public LrsFeatureClassList FeatureClasses
        {
            get
            {
                // The list is created lazily and published with CompareExchange, so concurrent
                // first readers all get the same instance; a losing thread drops its own copy.
                LrsFeatureClassList unpublishedHandle = featureClasses;

                if (unpublishedHandle == null)
                {
                    unpublishedHandle = new LrsFeatureClassList(this);
                    LrsFeatureClassList oldValue = System.Threading.Interlocked.CompareExchange(ref featureClasses, unpublishedHandle, null);
                    if (oldValue != null)
                        unpublishedHandle = oldValue;
                }

                return unpublishedHandle;
            }
        }

        [NotNull]
        private string LrsDefinitionPrefix
        {
            // For prefix "GAS" this gives "LRS_GAS".
            get { return GENERAL_LRS_PREFIX + WHITESPACE + Prefix; }
        }

        [NotNull]
        public string AxisTableName
        {
            // For prefix "GAS" this gives "LRS_GAS_AXIS"; the segment and asset names extend it.
            get { return LrsDefinitionPrefix + WHITESPACE + AXIS_DESIGNATOR; }
        }

        [NotNull]
        public string AxisSegmentTableName
        {
            // For prefix "GAS" this gives "LRS_GAS_AXIS_SEGMENT".
            get { return AxisTableName + WHITESPACE + SEGMENT_DESIGNATOR; }
        }

        [NotNull]
        public string AxisAssetTableName
        {
            get { return AxisTableName + WHITESPACE + ASSET_DESIGNATOR; }
        }

        [NotNull]
        public string RouteSegmentTableName
        {
            // For prefix "GAS" this gives "LRS_GAS_ROUTE_SEGMENT", which differs from the axis
            // segment table name.
            get { return LrsDefinitionPrefix + WHITESPACE + ROUTE_SEGMENT_DESIGNATOR; }
        }

        [NotNull]
        public string RouteTableName
        {
            get { return LrsDefinitionPrefix + WHITESPACE + ROUTE_DESIGNATOR; }
        }

        /// <summary>
        /// Called when deleting this lrs.
        /// </summary>
        protected internal override void OnDeleting()
        {
            // Removes the feature class mappings before the LRS row is deleted so that none is
            // left pointing at it.
            FeatureClasses.Clear();
        }
    }
}
