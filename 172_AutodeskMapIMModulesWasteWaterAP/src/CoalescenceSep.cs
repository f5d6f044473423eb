/*
 * Wraps a point feature of class WW_COALESCENCE_SEP in a typed object whose properties read and
 * write the feature's attributes by field name. Each property call goes straight to
 * Feature.Attributes; the only thing the object keeps is the lazily built imported-feature
 * collection. Numeric and key fields map to nullable values, while text fields map to strings,
 * with empty text standing in for a database null. Three parent properties turn the stored FID
 * keys into related items through FeatureItem.Get on the connection. The class-name checks let
 * callers confirm that a Feature belongs to this class before wrapping it.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Represents coalescence sep 
    /// </summary>
    [FeatureItem("WW_COALESCENCE_SEP")]
    public class CoalescenceSep : NodeFeature
    {
        /// <summary>
        /// Feature class name
        /// </summary>
        [PublicAPI] public new const string FEATURE_CLASS_NAME = "WW_COALESCENCE_SEP";

        /// <summary>
        /// Attribute. Field name: DEPTH. DataType: DOUBLE
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_DEPTH = "DEPTH";
        /// <summary>
        /// Attribute. Field name: DIMENSION_1. DataType: DOUBLE
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        /// <summary>
        /// Attribute. Field name: DIMENSION_2. DataType: DOUBLE
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        /// <summary>
        /// Attribute. Field name: FID_ENV_PARAMETERS. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        /// <summary>
        /// Attribute. Field name: FID_LOCATION. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        /// <summary>
        /// Attribute. Field name: FID_SITE. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_FID_SITE = "FID_SITE";
        /// <summary>
        /// Attribute. Field name: ID_INSTALLATION_TYPE. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        /// <summary>
        /// Attribute. Field name: ID_MATERIAL. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        /// <summary>
        /// Attribute. Field name: INPUT_ELEVATION. DataType: DOUBLE
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";
        /// <summary>
        /// Attribute. Field name: NAME_NUMBER. DataType: TEXT
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// Attribute. Field name: NAME_NUMBER_1. DataType: TEXT
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        /// <summary>
        /// Attribute. Field name: OUTPOUT_ELEVATION. DataType: DOUBLE
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";


        /// <summary>
        /// One logger is shared by all instances; only IsValidFeature writes to it, and only at
        /// debug level.
        /// </summary>
        private static readonly ILog logger =
            LogManager.GetLogger(typeof(CoalescenceSep));

        /// <summary>
        /// Create instance.
        /// </summary>
        /// <param name="utilityPoint">UtilityPoint.</param>
        public CoalescenceSep([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }
        /// <summary>
        /// Attribute. Field name: DEPTH. DataType: DOUBLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
        public double? Depth
        {
            // Each read looks the attribute up again by name, so the value reflects the feature's
            // current state rather than a copy taken when the object was constructed.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                return attr.ValueNullableDouble;
            }

            // Writes go to the same attribute the getter reads, so a set followed by a get on the
            // same instance sees the new value.
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                // A value such as 2.75 is stored as that double; null falls through to the
                // assignment below and clears the field instead of writing a zero.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                // Reached only when the value is null, because the early return above keeps this
                // line from overwriting a real number.
                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: DIMENSION_1. DataType: DOUBLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                // DIMENSION_1 and DIMENSION_2 are separate fields, and nothing in this class ties
                // one to the other or checks them against each other.
                var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                // As with Depth, HasValue decides between storing the double and clearing the
                // field.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: DIMENSION_2. DataType: DOUBLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                // Read independently of Dimension1, using the same lookup-per-access pattern.
                var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: FID_ENV_PARAMETERS. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            get
            {
                // This key is what the EnvParameters property resolves; while it is null, that
                // property returns null without any lookup.
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                // For example, setting 4711 stores the long 4711; nothing here checks that a
                // WW_ENV_PARAMETERS item with that FID exists.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: FID_LOCATION. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                // This key backs the Location property and follows the same null rule as
                // EnvParametersFID.
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: FID_SITE. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
        public long? SiteFID
        {
            get
            {
                // This key backs the overridden Site property; clearing it makes Site return null.
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: ID_INSTALLATION_TYPE. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
        public long? InstallationTypeID
        {
            get
            {
                // Stored and returned as a plain long; nothing in this class resolves it to
                // another item.
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: ID_MATERIAL. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                // Like InstallationTypeID, this is a bare long that this class never turns into a
                // related item.
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: INPUT_ELEVATION. DataType: DOUBLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION)]
        public double? InputElevation
        {
            get
            {
                // Kept separate from OutpoutElevation; the class never compares the two
                // elevations.
                var attr = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: NAME_NUMBER. DataType: TEXT
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null comes back as an empty string, so a missing value reads as ""
                // and can't be told apart from text stored as empty.
                if (attr.IsDBNull)
                {
                    return String.Empty;
                }
                return attr.ValueString;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" skip this branch and end up storing String.Empty, so this
                // setter never writes a database null; for example, "SEP-01" is stored as given,
                // and null is stored as "".
                if (!String.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                    return;
                }

                // A blank text such as " " is not empty, so it is stored as given rather than
                // reaching this line.
                attr.Value = String.Empty;
            }
        }
        /// <summary>
        /// Attribute. Field name: NAME_NUMBER_1. DataType: TEXT
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        [CanBeNull]
        public string NameNumber1
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // Same handling as NameNumber: a database null reads as an empty string.
                if (attr.IsDBNull)
                {
                    return String.Empty;
                }
                return attr.ValueString;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // Same rule as NameNumber: null and "" both become String.Empty, and any other
                // text is stored unchanged.
                if (!String.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                    return;
                }

                attr.Value = String.Empty;
            }
        }
        /// <summary>
        /// Attribute. Field name: OUTPOUT_ELEVATION. DataType: DOUBLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPOUT_ELEVATION)]
        public double? OutpoutElevation
        {
            get
            {
                // Read and write follow the same nullable-double rule as InputElevation.
                var attr = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                return attr.ValueNullableDouble;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Related item
        /// </summary>
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        [CanBeNull]
        public EnvParameters EnvParameters
        {
            get
            {
                // Without a key, null is returned and the connection is not touched; otherwise
                // every access runs a new FeatureItem.Get against WW_ENV_PARAMETERS, so the result
                // is not cached on this object.
                if (!EnvParametersFID.HasValue)
                {
                    return null;
                }

                var result = FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
                return result;
            }
        }
        /// <summary>
        /// Related item
        /// </summary>
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        [CanBeNull]
        public Location Location
        {
            get
            {
                // Same pattern as EnvParameters, resolving LocationFID against WW_LOCATION on
                // every access.
                if (!LocationFID.HasValue)
                {
                    return null;
                }

                var result = FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
                return result;
            }
        }
        /// <summary>
        /// Related item
        /// </summary>
        [ParentRelation("WW_SITE", "FID", "FID_SITE")]
        [CanBeNull]
        public override WWSite Site
        {
            get
            {
                // This overrides the NodeFeature member with the WW_SITE item named by SiteFID,
                // and gives null while that key is null.
                if (!SiteFID.HasValue)
                {
                    return null;
                }

                var result = FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
                return result;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID_FEATURE", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                // The collection is built on the first read and kept in
                // collectionImportedFeatures; later reads return the same instance, so changes
                // made to it are seen by later callers.
                if (collectionImportedFeatures == null)
                {
                    // In memory mode no query runs, and an empty collection bound to the
                    // connection is created instead; because the mode is checked only on the first
                    // read, a later change of IsMemoryMode does not replace a collection that
                    // already exists.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Loads the WW_IMPORTED_FEATURE items whose FID_FEATURE equals this
                        // feature's FID.
                        collectionImportedFeatures =
                            FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection,
                                "WW_IMPORTED_FEATURE",
                                "FID_FEATURE", FID);
                    }
                }

                // Both branches above assign the field, so the result here is never null.
                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Protected method. See <see cref="FeatureItem.IsValidFeatureClass"/>
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
            => string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);

        /// <summary>
        /// Determines if a feature is a valid object of the class.
        /// </summary>
        /// <returns>true if it is a valid object of the class, false otherwise</returns>
        public new static bool IsValidFeature([NotNull] Feature feature)
        {
            // A null argument is logged and answered with false rather than raising an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // The ordinal comparison is case-sensitive, so a class named "ww_coalescence_sep"
            // gives false; the instance override IsValidFeatureClass applies the same test.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
