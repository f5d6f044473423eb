/*
 * Wraps a utility point of feature class WW_ACC_BASIN as a typed node feature. Scalar properties
 * read and write named attributes of the underlying Feature, converting nulls in both directions.
 * Parent properties turn the stored FID attributes into related items, fetched anew on every read.
 * Child collections are built on first access, either empty in memory mode or loaded by matching
 * FID_FEATURE to this feature's FID, and are then held in cache fields. Two checks, one per
 * instance and one static, accept only features whose class name matches exactly.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds this wrapper to FEATURE_CLASS_NAME; the same constant is what IsValidFeatureClass and
    /// IsValidFeature compare against, so all three stay in step.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class AccumulationBasin : NodeFeature
    {
        /// <summary>
        /// Compared with StringComparison.Ordinal, so the case must match exactly: "ww_acc_basin"
        /// would be rejected.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_ACC_BASIN";
        /// <summary>
        /// Each ATTRIBUTE_ constant is the key passed to Feature.Attributes.Get; the
        /// AttributeValidationRule attributes below repeat the same names as literals, so renaming
        /// a column means editing both places.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";
        public const string ATTRIBUTE_DEPTH = "DEPTH";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";
        public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string ATTRIBUTE_IS_PUMP = "IS_PUMP";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string ATTRIBUTE_OUTFLOW = "OUTFLOW";
        /// <summary>
        /// The spelling OUTPOUT must stay exactly as the stored attribute name, because lookup is
        /// by this string.
        /// </summary>
        public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
        public const string ATTRIBUTE_SEP_VOLUME = "SEP_VOLUME";
        /// <summary>
        /// Shared by all instances; only IsValidFeature writes to it.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof (AccumulationBasin));

        /// <summary>
        /// All attribute access goes through the Feature of the utility point handed to the base
        /// class, which is marked NotNull.
        /// </summary>
        public AccumulationBasin([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        /// <summary>
        /// Each scalar property follows one pattern: read through a typed nullable accessor, write
        /// the unwrapped value or null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "CAPACITY")]
        public double? Capacity
        {
            // The attribute is looked up by name on every read; nothing is cached, so a value
            // written elsewhere on the same Feature shows up at once.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                 // Unwrapping keeps the stored object a plain double rather than a nullable;
                 // setting Capacity = 12.5 stores 12.5, while setting null writes null instead of
                 // a number.
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Same read and write pattern as Capacity, keyed by DEPTH.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "DEPTH")]
        public double? Depth
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "DIMENSION_1")]
        public double? Dimension1
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "DIMENSION_2")]
        public double? Dimension2
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Foreign key behind the EnvParameters property; because that getter does not cache,
        /// changing this value changes what EnvParameters returns on the next read.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "FID_ENV_PARAMETERS")]
        public long? EnvParametersFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attribute.ValueNullableLong;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Foreign key consumed by the Location property below.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "FID_LOCATION")]
        public long? LocationFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Foreign key consumed by the overridden Site property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "FID_SITE")]
        public long? SiteFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                return attribute.ValueNullableLong;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Stored as a long identifier rather than a double, so it goes through ValueNullableLong.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "ID_INSTALLATION_TYPE")]
        public long? InstallationTypeID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "ID_MATERIAL")]
        public long? MaterialID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "INPUT_ELEVATION")]
        public double? InputElevation
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Three states are possible: true, false, or null when the attribute holds no value.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_PUMP)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "IS_PUMP")]
        public bool? IsPump
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_PUMP);
                return attribute.ValueNullableBool;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_PUMP);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "NAME_NUMBER")]
        public string NameNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null is reported as string.Empty, so callers cannot tell a null
                // column from an empty one through this getter.
                if( attribute.IsDBNull )
                    return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                 // Both null and "" end up writing string.Empty, so after NameNumber = null the
                 // property reads back "".
                 if( !string.IsNullOrEmpty(value) )
                    attribute.Value = value;
                 else
                    attribute.Value = string.Empty;
            }
        }


        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "NAME_NUMBER_1")]
        public string NameNumber1
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // Same null handling as NameNumber: a database null reads as string.Empty.
                if( attribute.IsDBNull )
                    return string.Empty;
                return attribute.ValueString;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                 // As with NameNumber, null or empty input is stored as string.Empty, never as
                 // null.
                 if( !string.IsNullOrEmpty(value) )
                    attribute.Value = value;
                 else
                    attribute.Value = string.Empty;
            }
        }


        /// <summary>
        /// Same double pattern as Capacity, keyed by OUTFLOW.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTFLOW)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "OUTFLOW")]
        public double? Outflow
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFLOW);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Name kept exactly as the attribute constant spells it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "OUTPOUT_ELEVATION")]
        public double? OutpoutElevation
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Unlike the other quantities this one is a long, so a fractional volume cannot be written
        /// through this property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SEP_VOLUME)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("WW_ACC_BASIN", "SEP_VOLUME")]
        public long? SepVolume
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_VOLUME);
                return attribute.ValueNullableLong;
            }
            set
            {
                 Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEP_VOLUME);
                 if (value.HasValue)
                     attribute.Value = value.Value;
                 else
                     attribute.Value = null;
            }
        }


        /// <summary>
        /// Resolves the FID_ENV_PARAMETERS key to its parent row in WW_ENV_PARAMETERS.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            get
            {
                // With no key set, null is returned and no lookup is made.
                if (!EnvParametersFID.HasValue)
                    return null;

                // Looked up on every access through the feature's Connection; the result is not
                // held anywhere in this class.
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }


        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                // Null key short-circuits to null, as for EnvParameters.
                if (!LocationFID.HasValue)
                    return null;

                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }


        /// <summary>
        /// Overrides the base Site so it resolves through this class's own FID_SITE attribute.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_SITE")]
        public override WWSite Site
        {
            get
            {
                // No site is looked up when SiteFID is null.
                if (!SiteFID.HasValue)
                    return null;

                return FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
            }
        }


        /// <summary>
        /// Lazily built collection of WW_HYD_FREE_OUTFALL rows; the same instance is returned on
        /// every later read until the cache field is reset.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                if (collectionHydFreeOutfalls == null)
                {
	                // In memory mode the collection starts empty instead of being loaded; since
	                // the field is then non-null, a later switch out of memory mode does not
	                // trigger a load.
	                if (IsMemoryMode)
	                {
		                collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
	                }
	                else
	                {
		                // Loads the child rows whose FID_FEATURE column equals this feature's FID.
		                collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(this.Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", this.FID);
	                }
                }

                return collectionHydFreeOutfalls;
            }
        }


        /// <summary>
        /// Same lazy build-and-cache scheme as HydFreeOutfalls, for WW_HYD_STORAGE_SITE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            get
            {
                if (collectionHydStorageSites == null)
                {
	                if (IsMemoryMode)
	                {
		                collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
	                }
	                else
	                {
		                // Child rows are matched on FID_FEATURE equal to this.FID.
		                collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(this.Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", this.FID);
	                }
                }

                return collectionHydStorageSites;
            }
        }


        /// <summary>
        /// Same lazy scheme, for WW_IMPORTED_FEATURE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (collectionImportedFeatures == null)
                {
	                if (IsMemoryMode)
	                {
		                collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
	                }
	                else
	                {
		                collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(this.Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", this.FID);
	                }
                }

                return collectionImportedFeatures;
            }
        }


        /// <summary>
        /// Same lazy scheme, for WW_SITE_OBSERVE.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            get
            {
                if (collectionSiteObservations == null)
                {
	                if (IsMemoryMode)
	                {
		                collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
	                }
	                else
	                {
		                collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(this.Connection, "WW_SITE_OBSERVE", "FID_FEATURE", this.FID);
	                }
                }

                return collectionSiteObservations;
            }
        }


        /// <summary>
        /// Same lazy scheme, for WW_STOR_SITE_COMPUTATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            get
            {
                if (collectionStorSiteComputations == null)
                {
	                if (IsMemoryMode)
	                {
		                collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
	                }
	                else
	                {
		                // Matched on FID_FEATURE, like the other child collections.
		                collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(this.Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", this.FID);
	                }
                }

                return collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Backing caches for the child collections, each tagged ClearFeatureCacheField; a null
        /// field means the next getter call rebuilds or reloads it.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;
        [ClearFeatureCacheField]
        FeatureItemCollection<HydStorageSite> collectionHydStorageSites;
        [ClearFeatureCacheField]
        FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
        [ClearFeatureCacheField]
        FeatureItemCollection<WWSiteObservation> collectionSiteObservations;
        [ClearFeatureCacheField]
        FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        /// <summary>
        /// The instance-level class check uses the same ordinal, case-sensitive comparison as the
        /// static IsValidFeature.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
	        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
	        // A null feature is rejected with a debug message rather than an exception.
	        if (feature == null)
	        {
		        logger.Debug("argument is null");
		        return false;
	        }

	        // Records the FID and feature class of each feature checked, at debug level.
	        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
	        // Static so a caller can check a raw Feature before wrapping it; the result depends
	        // only on the class name, not on any attribute values.
	        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
