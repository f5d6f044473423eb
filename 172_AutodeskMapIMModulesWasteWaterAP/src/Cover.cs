/*
 * Wraps one WW_COVER point feature in a typed object. It reads and writes the feature's columns
 * through nullable properties and resolves the feature IDs stored in those columns into related
 * objects: contacts, a manufacturer, the two features a cover sits on, and child maintenance and
 * marker collections. The static GetCoverList methods find every cover whose FID_FEATURE_1 or
 * FID_FEATURE_2 column holds a given feature ID. Node1, Node2 and the child collections are built
 * on first access and kept in fields. Every other lookup queries the connection again on each
 * access. Two static checks compare feature class names against WW_COVER.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The FeatureItem tag ties this type to the class name in FEATURE_CLASS_NAME. The rest of the
    /// file uses the same constant for queries and validity checks, so both stay in step.
    /// </summary>
    [FeatureItem(Cover.FEATURE_CLASS_NAME)]
    public class Cover : PointFeatureItem
    {
        /// <summary>
        /// Class name is matched ordinally, so case matters. It is used by the type tag, by the
        /// lookup in GetCoverList, and by both validity checks; changing it moves all of them
        /// together.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_COVER";
        /// <summary>
        /// Each ATTRIBUTE_ constant is a column name. The same string goes into the property's tags
        /// and into Feature.Attributes.Get, so renaming one changes the column that is read and
        /// written.
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        /// <summary>
        /// These two columns hold the FIDs of the features a cover is attached to. GetCoverList
        /// queries on them, GetManhole resolves them, and every typed parent getter with suffix 1
        /// or 2 reads them.
        /// </summary>
        public const string ATTRIBUTE_FID_FEATURE_1 = "FID_FEATURE_1";
        public const string ATTRIBUTE_FID_FEATURE_2 = "FID_FEATURE_2";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_HEIGHT_SUPPORT_RINGS = "HEIGHT_SUPPORT_RINGS";
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public const string ATTRIBUTE_ID_AERATION = "ID_AERATION";
        public const string ATTRIBUTE_ID_COVER_SHAPE = "ID_COVER_SHAPE";
        public const string ATTRIBUTE_ID_COVER_TYPE = "ID_COVER_TYPE";
        public const string ATTRIBUTE_ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";
        public const string ATTRIBUTE_ID_LOAD_CLASS = "ID_LOAD_CLASS";
        public const string ATTRIBUTE_ID_LOCK = "ID_LOCK";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_IS_DIRTTRAP = "IS_DIRTTRAP";
        public const string ATTRIBUTE_LOAD_LIMIT = "LOAD_LIMIT";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NUMBER_SUPPORT_RINGS = "NUMBER_SUPPORT_RINGS";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// One shared logger for the type; only IsValidFeature writes to it, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Cover));

        /// <summary>
        /// Cached results of GetManhole for FID_FEATURE_1 and FID_FEATURE_2. They stay null until
        /// Node1 or Node2 is read and a node is found.
        /// </summary>
        private NodeFeature _node1;
        private NodeFeature _node2;

        /// <summary>
        /// Child collections, created on first read of Maintenances or Markers and then returned as
        /// is on later reads.
        /// </summary>
        [ClearFeatureCacheField] private FeatureItemCollection<Maintenance> collectionMaintenances;
        [ClearFeatureCacheField] private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        /// Only hands the feature to the base class; this constructor does not check the feature
        /// class itself.
        /// </summary>
        public Cover([NotNull] Feature feature) : base(feature)
        { }

        /// <summary>
        /// Finds the covers that reference the attribute feature of a utility point. It returns an
        /// empty list instead of querying when the point has no attribute feature.
        /// </summary>
        [NotNull]
        public static IList<Cover> GetCoverList([NotNull] TBConnection connection, [NotNull] UtilityPoint utilityPoint)
        {
            // Both arguments are checked before use. A null connection or point throws
            // ArgumentNullException rather than failing later inside the query.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (utilityPoint == null)
            {
                throw new ArgumentNullException("utilityPoint");
            }

            // A utility point with no attribute feature has no FID to search for, so the result is
            // an empty list. It is never null.
            if (utilityPoint.AttrFeature == null)
            {
                return new List<Cover>();
            }

            // Delegates to the FID overload, which checks the connection again and builds the
            // query.
            return GetCoverList(connection, utilityPoint.AttrFeature.FID);
        }

        /// <summary>
        /// Returns one new Cover per WW_COVER feature whose first or second feature column equals
        /// the given FID. The list is empty when nothing matches.
        /// </summary>
        [NotNull]
        public static IList<Cover> GetCoverList([NotNull] TBConnection connection, long utilityPointAttrFid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Both columns are compared with the same value, placed at format slot {2}. For FID
            // 4711 the filter reads "FID_FEATURE_1 = 4711 OR FID_FEATURE_2 = 4711". Invariant
            // culture keeps the number's text independent of the current culture.
            string query = string.Format(CultureInfo.InvariantCulture,
                                         "{0} = {2} OR {1} = {2}",
                                         ATTRIBUTE_FID_FEATURE_1,
                                         ATTRIBUTE_FID_FEATURE_2,
                                         utilityPointAttrFid);

            // The list is filled in the order GetFeatures returns the features. A feature that
            // matches both columns appears once, because the OR filter selects each row only once.
            var result = new List<Cover>();
            // Looks up the WW_COVER class by its name on the given connection.
            var featureClass = connection.FeatureClasses[FEATURE_CLASS_NAME];
            // Each matching raw feature is wrapped in a Cover; no further filtering happens here.
            foreach (Feature feature in featureClass.GetFeatures(query))
            {
                result.Add(new Cover(feature));
            }

            return result;
        }

        /// <summary>
        /// Builds a new list on every read, holding zero, one or two nodes, with Node1 before
        /// Node2. A missing node is skipped rather than stored as null. Example: if only
        /// FID_FEATURE_2 resolves, the list holds just that node.
        /// </summary>
        public ICollection<NodeFeature> ConnectedNodes
        {
            get
            {
                var result = new List<NodeFeature>();

                // Reading Node1 here can trigger the lookup in GetManhole and fill the _node1
                // cache.
                if (Node1 != null)
                {
                    result.Add(Node1);
                }

                if (Node2 != null)
                {
                    result.Add(Node2);
                }

                return result;
            }
        }

        /// <summary>
        /// Lazily resolves FID_FEATURE_1 to a node. A found node is cached in _node1, so later
        /// reads return it without querying.
        /// </summary>
        public NodeFeature Node1
        {
            get
            {
                // A null result is not remembered. While the column is empty or the feature cannot
                // be found, each read runs GetManhole again. Once a node is cached, later changes
                // to Feature1FID are not reflected here.
                if (_node1 == null)
                {
                    _node1 = GetManhole(ATTRIBUTE_FID_FEATURE_1);
                }
                return _node1;
            }
        }

        /// <summary>
        /// Same lazy lookup as Node1, but for FID_FEATURE_2, cached in _node2.
        /// </summary>
        public NodeFeature Node2
        {
            get
            {
                if (_node2 == null)
                {
                    _node2 = GetManhole(ATTRIBUTE_FID_FEATURE_2);
                }
                return _node2;
            }
        }

        /// <summary>
        /// Turns the FID stored in the named column into a NodeFeature. It returns null when the
        /// column is DB null or when no feature with that FID is returned.
        /// </summary>
        private NodeFeature GetManhole(string attributeName)
        {
            // Uses the indexer on Feature.Attributes, while the property accessors below use
            // Attributes.Get.
            Attribute attribute = Feature.Attributes[attributeName];
            // An empty column means nothing is attached on that side, so there is nothing to look
            // up.
            if (attribute.IsDBNull)
            {
                return null;
            }

            // The column stores only an FID and no class name. The owning feature class is
            // therefore found from the FID value alone, and the feature is then read from that
            // class.
            FeatureClass featureClass = Connection.FeatureClasses.GetFeatureClassWithFID(attribute.ValueLong);

            // The same FID is passed again to fetch the actual feature from the class found above.
            Feature feature = featureClass.GetFeature(attribute.ValueLong);
            if (feature == null)
            {
                // No feature for that FID is treated like an empty column and gives null.
                return null;
            }

            // The raw feature is wrapped as a node through NodeFeature.Create; this method adds
            // nothing else.
            return NodeFeature.Create(feature);
        }

        #region Attributes

        /// <summary>
        /// Nullable double mapped to DIMENSION_1. The getter returns the attribute's
        /// ValueNullableDouble. The setter writes the number, or null when the value has none.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            // Writing null clears the column. Writing a value boxes the double into
            // Attribute.Value.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same nullable-double mapping as Dimension1, but for the DIMENSION_2 column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// FID columns are exposed as long?. Null means no related record. ConcessionaireContact
        /// reads this value to resolve the contact.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Reads and writes FID_FEATURE_1. Setting it does not reset _node1, so Node1 keeps any
        /// node it already cached. The nine typed "1" getters in the Parents region do read the new
        /// value on their next call.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE_1)]
        public long? Feature1FID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE_1);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE_1);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Reads and writes FID_FEATURE_2. Node2 and the "2" parent getters depend on it in the
        /// same way that Node1 and the "1" getters depend on Feature1FID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE_2)]
        public long? Feature2FID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE_2);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE_2);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Foreign FID columns for installer, maintenance, manufacturer, operator and owner. Each
        /// follows the same null-to-DB-null mapping and feeds one parent getter below.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_MANUFACTURER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// HEIGHT_SUPPORT_RINGS is stored and read as a whole number (long?), not as a double like
        /// the dimensions.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HEIGHT_SUPPORT_RINGS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HEIGHT_SUPPORT_RINGS)]
        public long? HeightSupportRings
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HEIGHT_SUPPORT_RINGS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HEIGHT_SUPPORT_RINGS);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// The ID_ columns hold numeric identifiers, read with ValueNullableLong and cleared by
        /// writing null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_AERATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_AERATION)]
        public long? AerationID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_AERATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_AERATION);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_COVER_SHAPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_COVER_SHAPE)]
        public long? CoverShapeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_COVER_SHAPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_COVER_SHAPE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_COVER_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_COVER_TYPE)]
        public long? CoverTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_COVER_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_COVER_TYPE);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_HEIGHT_ACCURACY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HEIGHT_ACCURACY)]
        public long? HeightAccuracyID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_LOAD_CLASS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LOAD_CLASS)]
        public long? LoadClassID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD_CLASS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD_CLASS);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_LOCK)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LOCK)]
        public long? LockID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LOCK);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LOCK);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Nullable bool. Null is written as null, so the column can hold three states: true, false
        /// or empty.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_DIRTTRAP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_DIRTTRAP)]
        public bool? IsDirttrap
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_DIRTTRAP);
                return attribute.ValueNullableBool;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_DIRTTRAP);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// LOAD_LIMIT is a double, unlike the ID_LOAD_CLASS identifier above it, which is a long.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LOAD_LIMIT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOAD_LIMIT)]
        public double? LoadLimit
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LOAD_LIMIT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LOAD_LIMIT);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Text columns behave differently from the numeric ones. A DB null reads as string.Empty,
        /// and a null or empty value is written as string.Empty rather than null. A null set
        /// therefore reads back as "", not null.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // string.IsNullOrEmpty folds null and "" into one case, so both store an empty
                // string.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same empty-string mapping as NameNumber, applied to the NARRATIVE column.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Count of support rings, held as long? like HeightSupportRings.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NUMBER_SUPPORT_RINGS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBER_SUPPORT_RINGS)]
        public long? NumberSupportRings
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NUMBER_SUPPORT_RINGS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NUMBER_SUPPORT_RINGS);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }                
        }

        /// <summary>
        /// Same empty-string mapping as the other text columns, for USER_FLAG.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        #endregion

        #region Parents

        /// <summary>
        /// Parent getters cache nothing. Each read checks the FID property and, if it is set,
        /// fetches the record again through the connection. A null FID returns null without a
        /// query.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_CONCESSIONAIRE)]
        public Contact ConcessionaireContact
        {
            get
            {
                if (ConcessionaireFID == null)
                {
                    return null;
                }

                // Contacts are fetched with FeatureItem.Get, while the network parents below use
                // UtilityFeatureItem.Get.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// FID_FEATURE_1 can point at any of nine feature classes. Each typed getter in this group
        /// looks up the same FID in its own class, so a maintainer must know which class holds the
        /// feature to pick the right getter.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_DISCHARGE", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public Discharge Discharge1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_DISPOSAL_TANK", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public DisposalTank DisposalTank1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_GREASE_TRAP", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public GreaseTrap GreaseTrap1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<GreaseTrap>(Connection, "WW_GREASE_TRAP", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_GRIT_CHAMBER", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public GritChamber GritChamber1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<GritChamber>(Connection, "WW_GRIT_CHAMBER", Feature1FID.Value);
            }
        }

        /// <summary>
        /// Manhole1 is the typed counterpart of Node1. It reads the same column but looks only in
        /// WW_MANHOLE and is re-queried on every read.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public Manhole Manhole1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_NEUTRALIZER", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public Neutralizer Neutralizer1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Neutralizer>(Connection, "WW_NEUTRALIZER", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_OIL_WATER_SEP", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public OilWaterSep OilWaterSep1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<OilWaterSep>(Connection, "WW_OIL_WATER_SEP", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_OUTFALL", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public Outfall Outfall1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", Feature1FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_SEPTIC_TANK", "FID", ATTRIBUTE_FID_FEATURE_1)]
        public SepticTank SepticTank1
        {
            get
            {
                if (Feature1FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<SepticTank>(Connection, "WW_SEPTIC_TANK", Feature1FID.Value);
            }
        }

        /// <summary>
        /// The "2" getters repeat the "1" group against FID_FEATURE_2, with the same nine target
        /// classes and the same null handling.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_DISCHARGE", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public Discharge Discharge2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_DISPOSAL_TANK", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public DisposalTank DisposalTank2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_GREASE_TRAP", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public GreaseTrap GreaseTrap2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<GreaseTrap>(Connection, "WW_GREASE_TRAP", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_GRIT_CHAMBER", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public GritChamber GritChamber2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<GritChamber>(Connection, "WW_GRIT_CHAMBER", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public Manhole Manhole2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_NEUTRALIZER", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public Neutralizer Neutralizer2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Neutralizer>(Connection, "WW_NEUTRALIZER", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_OIL_WATER_SEP", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public OilWaterSep OilWaterSep2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<OilWaterSep>(Connection, "WW_OIL_WATER_SEP", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_OUTFALL", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public Outfall Outfall2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", Feature2FID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_SEPTIC_TANK", "FID", ATTRIBUTE_FID_FEATURE_2)]
        public SepticTank SepticTank2
        {
            get
            {
                if (Feature2FID == null)
                {
                    return null;
                }

                return UtilityFeatureItem.Get<SepticTank>(Connection, "WW_SEPTIC_TANK", Feature2FID.Value);
            }
        }

        /// <summary>
        /// Installer, maintenance, operator and owner all resolve into WW_CONTACT. Each reads its
        /// own FID column.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_INSTALLER)]
        public Contact InstallerContact
        {
            get
            {
                if (InstallerFID == null)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_MAINTENANCE)]
        public Contact MaintenanceContact
        {
            get
            {
                if (MaintenanceFID == null)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// The only parent here that is read from WW_MANUFACTURER instead of WW_CONTACT.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANUFACTURER", "FID", ATTRIBUTE_FID_MANUFACTURER)]
        public Manufacturer Manufacturer
        {
            get
            {
                if (ManufacturerFID == null)
                {
                    return null;
                }

                return FeatureItem.Get<Manufacturer>(Connection, "WW_MANUFACTURER", ManufacturerFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OPERATOR)]
        public Contact OperatorContact
        {
            get
            {
                if (OperatorFID == null)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OWNER)]
        public Contact OwnerContact
        {
            get
            {
                if (OwnerFID == null)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        #endregion

        #region Children

        /// <summary>
        /// Lazily creates the maintenance records collection and keeps it in collectionMaintenances
        /// for later reads.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                if (collectionMaintenances == null)
                {
                    // In memory mode an empty collection bound to the connection is created and
                    // nothing is loaded. Otherwise the stored records are queried.
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        // Loads WW_MAINTENANCE rows whose FID_FEATURE column equals this cover's
                        // FID.
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(
                            Connection, "WW_MAINTENANCE",
                            "FID_FEATURE", FID);
                    }
                }

                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Markers are built the same way as Maintenances: created once, empty in memory mode,
        /// otherwise loaded from WW_MARKER.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                if (collectionMarkers == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        // Selects WW_MARKER rows whose FID_FEATURE column equals this cover's FID.
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(
                            Connection, "WW_MARKER",
                            "FID_FEATURE", FID);
                    }
                }

                return collectionMarkers;
            }
        }

        #endregion

        /// <summary>
        /// Accepts a feature class only if its name is exactly FEATURE_CLASS_NAME, using an
        /// ordinal, case-sensitive comparison.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check usable before wrapping a feature. It returns false for null and otherwise
        /// compares the feature's class name with FEATURE_CLASS_NAME. Example: a feature of class
        /// "ww_cover" is rejected.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged and rejected instead of causing an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and class at debug level before the comparison, whatever the result.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same ordinal name comparison as IsValidFeatureClass, applied to the feature's own
            // class.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
