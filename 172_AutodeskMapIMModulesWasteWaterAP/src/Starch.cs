/*
 * Wraps one stored feature record of class WW_STARCH in typed properties. Scalar properties read
 * and write named attributes through Feature.Attributes.Get on every access: nullable numbers map
 * null to a null attribute, and strings map null or empty to an empty string. Child collections
 * are built on first read and held in backing fields. In memory mode those collections start
 * empty; otherwise they are loaded by FID_FEATURE matching this feature's FID. Parent properties
 * resolve a foreign-key attribute into a fetched feature on each read, and two name checks (one
 * static) test whether a feature belongs to WW_STARCH.
 */
using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The same FEATURE_CLASS_NAME constant is used here, in IsValidFeatureClass and in
    /// IsValidFeature, so all three stay in step when the name changes.
    /// </summary>
    [FeatureItem(Starch.FEATURE_CLASS_NAME)]
    public class Starch : NodeFeature
    {
        /// <summary>
        /// The logger is keyed by the declaring type found through reflection at type
        /// initialisation; in this class only IsValidFeature writes to it.
        /// </summary>
        static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The utility point goes straight to the base constructor with no checks here; the NotNull
        /// annotation states that callers must not pass null.
        /// </summary>
        public Starch([NotNull] Utilities.UtilityPoint utilityPoint) : base(utilityPoint) { }

        /// <summary>
        /// Both validation methods compare against this name ordinally, so the match is exact and
        /// case-sensitive: "ww_starch" would not match.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_STARCH";
        /// <summary>
        /// Each property below looks its attribute up by one of these strings on every get and set,
        /// so these strings must match the attribute names of the feature class.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";
        public const string ATTRIBUTE_DEPTH = "DEPTH";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";
        public const string ATTRIBUTE_ID_FRESH_WATER = "ID_FRESH_WATER";
        public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string ATTRIBUTE_NOMINAL_SIZE = "NOMINAL_SIZE";
        public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";

        /// <summary>
        /// Capacity sets the pattern for the nullable numeric properties: the getter fetches the
        /// attribute anew and returns ValueNullableDouble, so a database null reads back as null,
        /// not 0.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_CAPACITY);
                // A null value clears the attribute rather than writing 0, so setting null then
                // reading gives null again.
                if (value != null)
                {
                    // The double is unwrapped first, so the attribute receives a plain double
                    // rather than a Nullable value.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Follows the Capacity pattern: no value is cached, and each get or set goes back to
        /// Feature.Attributes.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_DEPTH)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_DEPTH)]
        public double? Depth
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_DEPTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_DEPTH);
                if (value != null)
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
        /// Same nullable-double round trip as Capacity; setting 1.5 stores 1.5, and setting null
        /// stores null.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_DIMENSION_1);
                if (value != null)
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
        /// Same pattern as Dimension1, against its own attribute name.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_DIMENSION_2);
                if (value != null)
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
        /// Foreign key read by the EnvParameters property below, so changing it changes which
        /// parent that property fetches on its next read.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_FID_ENV_PARAMETERS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_FID_ENV_PARAMETERS);
                // Null clears the key, after which EnvParameters returns null without querying.
                if (value != null)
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
        /// Foreign key that drives the Location property; null here makes Location return null.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_FID_LOCATION);
                if (value != null)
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
        /// Foreign key that drives the overridden Site property; null here makes Site return null.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_FID_SITE)]
        public long? SiteFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_FID_SITE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_FID_SITE);
                if (value != null)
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
        /// Nullable long read through ValueNullableLong, so a database null reads back as null.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_ID_FRESH_WATER)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_ID_FRESH_WATER)]
        public long? FreshWaterID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_ID_FRESH_WATER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_ID_FRESH_WATER);
                if (value != null)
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
        /// Same nullable-long pattern as FreshWaterID.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_ID_INSTALLATION_TYPE)]
        public long? InstallationTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_ID_INSTALLATION_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_ID_INSTALLATION_TYPE);
                if (value != null)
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
        /// Same nullable-long pattern; setting null writes null, not 0.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_ID_MATERIAL);
                if (value != null)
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
        /// Nullable double, same round trip as Capacity.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_INPUT_ELEVATION)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_INPUT_ELEVATION)]
        public double? InputElevation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_INPUT_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_INPUT_ELEVATION);
                if (value != null)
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
        /// Despite CanBeNull, the getter never returns null: a database null reads back as
        /// string.Empty.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(Starch.ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_NAME_NUMBER);
                // IsDBNull is checked before ValueString, so a null column yields "" rather than
                // whatever ValueString would give for it.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_NAME_NUMBER);
                // Null and "" are treated alike and both store string.Empty, so this setter never
                // writes null; set null, then get, returns "".
                if (!String.IsNullOrEmpty(value))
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
        /// Same string handling as NameNumber: null is never stored and never returned.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(Starch.ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_NAME_NUMBER_1)]
        public string NameNumber1
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_NAME_NUMBER_1);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_NAME_NUMBER_1);
                // Empty and null both collapse to string.Empty, as in NameNumber.
                if (!String.IsNullOrEmpty(value))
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
        /// Nullable double, same pattern as Capacity.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_NOMINAL_SIZE)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_NOMINAL_SIZE)]
        public double? NominalSize
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_NOMINAL_SIZE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_NOMINAL_SIZE);
                if (value != null)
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
        /// Nullable double, same pattern as Capacity, against the OUTPOUT_ELEVATION attribute.
        /// </summary>
        [FeatureAttribute(Starch.ATTRIBUTE_OUTPOUT_ELEVATION)]
        [AttributeValidationRule(Starch.FEATURE_CLASS_NAME, Starch.ATTRIBUTE_OUTPOUT_ELEVATION)]
        public double? OutpoutElevation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_OUTPOUT_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(Starch.ATTRIBUTE_OUTPOUT_ELEVATION);
                if (value != null)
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
        /// This child collection, like the three after it and StorSiteComputations, is built once
        /// and then served from its backing field.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                // Only the first read builds the collection; later reads return the same instance
                // while the field is non-null.
                if (collectionHydFreeOutfalls == null)
                {
                    // In memory mode nothing is queried, and a new empty collection bound to the
                    // same Connection is created instead.
                    if (IsMemoryMode)
                    {
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        // Otherwise, rows of WW_HYD_FREE_OUTFALL whose FID_FEATURE equals this
                        // feature's FID are loaded; for FID 7, the rows with FID_FEATURE = 7.
                        collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                    }
                }
                return collectionHydFreeOutfalls;
            }
        }
        /// <summary>
        /// Backing cache for HydFreeOutfalls; it stays null until the first read, and the field
        /// carries ClearFeatureCacheField.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        /// <summary>
        /// Same lazy, cached pattern, over WW_HYD_STORAGE_SITE.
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
                        // Loads WW_HYD_STORAGE_SITE rows by FID_FEATURE equal to this FID.
                        collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                    }
                }
                return collectionHydStorageSites;
            }
        }
        /// <summary>
        /// Cache for HydStorageSites; null means the collection has not been built yet.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        /// <summary>
        /// Same lazy, cached pattern, over WW_IMPORTED_FEATURE.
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
                        // Loads WW_IMPORTED_FEATURE rows by FID_FEATURE equal to this FID.
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }
                return collectionImportedFeatures;
            }
        }
        /// <summary>
        /// Cache for ImportedFeatures; null means the collection has not been built yet.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Same lazy, cached pattern, over WW_SITE_OBSERVE, yielding WWSiteObservation items.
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
                        // Loads WW_SITE_OBSERVE rows by FID_FEATURE equal to this FID.
                        collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
                    }
                }
                return collectionSiteObservations;
            }
        }
        /// <summary>
        /// Cache for SiteObservations; null means the collection has not been built yet.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

        /// <summary>
        /// Unlike the child collections, this parent is not cached: every read fetches it again
        /// from the current EnvParametersFID.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            get
            {
                // The null test comes before the cast, so (long) never runs on a null key; with
                // EnvParametersFID = 42, the result is the WW_ENV_PARAMETERS feature with FID 42.
                return EnvParametersFID == null ? null : FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", (long)EnvParametersFID);
            }
        }

        /// <summary>
        /// Uncached parent lookup driven by LocationFID; it returns null when the key is null.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                // The key is read twice, once for the test and once for the cast, and each read is
                // a fresh attribute lookup.
                return LocationFID == null ? null : FeatureItem.Get<Location>(Connection, "WW_LOCATION", (long)LocationFID);
            }
        }

        /// <summary>
        /// Overrides the base Site with a lookup in WW_SITE keyed by SiteFID, refetched on each
        /// read.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_SITE")]
        public override WWSite Site
        {
            get
            {
                return SiteFID == null ? null : FeatureItem.Get<WWSite>(Connection, "WW_SITE", (long)SiteFID);
            }
        }

        /// <summary>
        /// Same lazy, cached pattern, over WW_STOR_SITE_COMPUTATION.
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
                        // Loads WW_STOR_SITE_COMPUTATION rows by FID_FEATURE equal to this FID.
                        collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
                    }
                }
                return collectionStorSiteComputations;
            }
        }
        /// <summary>
        /// Cache for StorSiteComputations; null means the collection has not been built yet.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        /// <summary>
        /// The ordinal name comparison accepts only a class named exactly WW_STARCH; featureClass
        /// is dereferenced without a check, so callers must pass a non-null class.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static, so a caller can test a raw Feature before wrapping it; a null feature yields
        /// false rather than an exception.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }
            // Logging happens before the comparison, so the FID and class appear in the debug log
            // even for features that fail the check.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // The class name is compared ordinally; FeatureClass is dereferenced without a null
            // check, so it must be set on the feature.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
